namespace Configurer.CommonObjects.Interfaces
{
    /// <summary>
    /// An editable connection timeout setting, in milliseconds.
    /// </summary>
    public interface ITimeout
    {
        int Value { get; set; }

        bool IsValid { get; set; }

        void SaveChanges();
    }
}
