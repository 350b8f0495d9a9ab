using System.Runtime.Serialization;

namespace CommonFileConfigurationCommunication.Communications.JalmenexConverters
{
    /// <summary>
    /// Base for converters between editor values and device bytes; JalmenexType and DataLength are
    /// serialized with the parameter.
    /// </summary>
    [DataContract]
    public abstract class JalmenexIoConverterWrapper :IJalmenexValueConverter
    {
        public abstract byte[] Convert(object value);
        public abstract object ConvertBack(byte[] bytes, object oldValue);

        [DataMember]
        public string JalmenexType { get; protected set; }

        /// <summary>
        /// A value of -1 is used by the dotted decimal converters, whose byte length comes from the
        /// value itself.
        /// </summary>
        [DataMember]
        public int DataLength { get; protected set; }
        
    }
}
