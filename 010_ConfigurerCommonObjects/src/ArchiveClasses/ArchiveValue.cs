namespace Configurer.CommonObjects.ArchiveClasses
{
    /// <summary>
    /// Archive value.
    /// </summary>
    public class ArchiveValue
    {
        public ArchiveValue(string name, string value, string commentary)
        {
            Name = name;
            // The comparison is exact and case-sensitive. Only "BAD" blanks the value.
            Value = commentary == Archive.GeneralBad ? string.Empty : value;
            Commentary = commentary;
        }

        /// <summary>
        /// Parameter name.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Parameter value.
        /// </summary>
        public string Value { get; }
        /// <summary>
        /// Add-on quality mark.
        /// </summary>
        public string Commentary { get; }
    }
}
