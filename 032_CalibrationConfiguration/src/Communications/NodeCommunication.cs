/*
 * Common base for the Modbus and Jalmenex access descriptions. It registers both types with
 * XmlSerializer and gives each instance a Guid Id that is never serialized, so every new object,
 * copy or reread one gets a new Id.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications
{
    [Serializable]
    [DataContract]
    [XmlInclude(typeof(ModbusCommunication))]
    [XmlInclude(typeof(JalmenexCommunication))]
    public abstract class NodeCommunication : ICloneable
    {
        [NonSerialized, IgnoreDataMember]
        Guid _id;

        public abstract object Clone();

        [IgnoreDataMember]
        public Guid Id => _id;

        protected NodeCommunication()
        {
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// DataContractSerializer creates objects without calling the constructor, so without this
        /// hook _id would stay Guid.Empty after reading.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            _id = Guid.NewGuid();
        }
    }
}
