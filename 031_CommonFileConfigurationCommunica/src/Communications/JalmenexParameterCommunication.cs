/*
 * Binds one configuration parameter to its place on the device (a hash name, a channel offset and
 * an optional index) and to the converter for its data type. WriteData converts the parameter's
 * current value to bytes and sends them through the loader. ReadData fetches the bytes and
 * converts them back, passing the current value so that converters such as EnumConverter can reuse
 * it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using CommonFileConfigurationCommunication.Communications.Loaders;
using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
using Jalmenex.CommonConfiguration.Communications;
using Jalmenex.CommonConfiguration.Extensions;

namespace CommonFileConfigurationCommunication.Communications
{
    [DataContract]
    public class JalmenexParameterCommunication : IParametersCommunication
    {
        [DataMember]
        public string Hash { get; set; }
        [DataMember]
        public ushort? Index { get; set; }
        [DataMember]
        public int ChannelIndex { get; set; }
        [DataMember]
        public JalmenexIoConverterWrapper Converter { get; set; }
        /// <summary>
        /// Identity hash of the init data, serialized so GetIdentityHashCode still works after
        /// deserialization.
        /// </summary>
        [DataMember]
        private int _hashIdentity { get; set; }

        public JalmenexParameterCommunication(JalmenexCommunication initData, JalmenexIoConverterWrapper convertor)
        {
            Id = initData.Id;
            Hash = initData.HashName;
            ChannelIndex = initData.ChannelIndex;
            _hashIdentity = initData.GetIdentityHashCode();
            Index = null;
            // Index stays null for parameters that are not indexed, and the loader passes that
            // null on to the protocol call.
            if (initData.IsIndexed)
            {
                Index = (ushort) initData.Index;
            }
            Converter = convertor;
        }

        [DataMember]
        public object Id { get; private set; }

        [IgnoreDataMember]
        public List<Type> KnownTypes
        {
            get
            {
                // Builds a new list on each read, naming only this class.
                return new List<Type> { typeof(JalmenexParameterCommunication) };
            }
        }

        public int GetIdentityHashCode(object value)
        {
            // Int arithmetic wraps on overflow by default; identity 1 and value hash 2 give 17 +
            // 23 + 46 = 86.
            return 17 + 23 * _hashIdentity + 23 * HashExtension.CalculateHash(value);
        }

        public async Task WriteData(JalmenexMasterLoader loader, Parameter parameter)
        {
            var data = Converter.Convert(parameter.Value);
            await loader.WriteData(data, Hash, ChannelIndex, Index);
        }

        public async Task<object> ReadData(JalmenexMasterLoader loader, Parameter parameter)
        {
            var data = await loader.ReadData(Hash, ChannelIndex, Index);
            // parameter.Value is passed as the old value; EnumConverter needs it to find the
            // matching entry.
            return Converter.ConvertBack(data, parameter.Value);
        }

        /// <summary>
        /// Equality compares only Id, and GetHashCode uses only Id too, so equal instances always
        /// hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as JalmenexParameterCommunication;
            return other != null && Equals(other);
        }

        protected bool Equals(JalmenexParameterCommunication other)
        {
            return Equals(Id, other.Id);
        }

        public override int GetHashCode()
        {
            return Id != null ? Id.GetHashCode() : 0;
        }
    }
}
