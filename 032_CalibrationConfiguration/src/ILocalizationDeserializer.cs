namespace Calibration.Configuration
{
    /// <summary>
    /// Interface for deserializer of localization file
    /// </summary>
    public interface ILocalizationDeserializer
    {
        /// <summary>
        /// Deserializes file with localization data
        /// </summary>
        /// <param name="path">Path to the json file with localization data</param>
        void Deserialize(string path);
    }
}
