/*
 * Represents one tagged modificator of a node: its header, its size and its raw value bytes. The
 * static helpers classify a header byte by how its size is found, and GetElementType says how the
 * value bytes are to be read.
 */
using System;
using Configurer.CommonObjects.ConfigurationClasses;

namespace CommonMxCommunication.DeviceStructs
{
    public struct NodeModificator
    {
        /// <summary>
        /// Settable after construction, unlike Header.
        /// </summary>
        public int Size { get; set; }

        public int Header { get; private set; }

        public byte[] Value { get; set; }

        public NodeModificator(int size, int header, byte[] value) : this()
        {
            Size = size;
            Header = header;
            Value = value;
        }

        public ElementType GetElementType(ElementType type)
        {
            // Names and the hash name read as strings, DefaultValue, MaxValue and MinValue take
            // the owning property's type, and the other listed headers are unsigned; UniqueId and
            // unknown headers throw.
            switch (Header)
            {
                case ModificatorsValues.NodeNameDeafult:
                case ModificatorsValues.NodeNameEn:
                case ModificatorsValues.NodeNameRu:
                case ModificatorsValues.NodeNameEmbedView:
                    return ElementType.String;

                case ModificatorsValues.DefaultValue:
                case ModificatorsValues.MaxValue:
                case ModificatorsValues.MinValue:
                    return type;

                case ModificatorsValues.AccessRights:
                    return ElementType.Unsigned;

                case ModificatorsValues.JalmenexHashName:
                    return ElementType.String;

                case ModificatorsValues.ParameterIndex:
                    return ElementType.Unsigned;

                case ModificatorsValues.ModbusRegister:
                    return ElementType.Unsigned;

                case ModificatorsValues.Password:
                    return ElementType.Unsigned;

                case ModificatorsValues.FixPointPosition:
                    return ElementType.Unsigned;

                case ModificatorsValues.DesiredView:
                    return ElementType.Unsigned;

                case ModificatorsValues.StringValueNumber:
                    return ElementType.Unsigned;
                case ModificatorsValues.CodesysChannel:
                    return ElementType.Unsigned;
                case ModificatorsValues.ConfigAccessRights:
                    return ElementType.Unsigned;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static bool IsDynamicSize(byte header)
        {
            // True when bit 0x80 is set, which holds for every node-name header (128, 129, 130,
            // 144) and for no other header in ModificatorsValues.
            return (header & 0x80) == 0x80;
        }

        public static bool IsPropertyBasedSize(byte header)
        {
            // Matches exactly the three value headers, whose length follows the property type
            // instead of a fixed constant.
            if (header == ModificatorsValues.DefaultValue ||
                header == ModificatorsValues.MinValue ||
                header == ModificatorsValues.MaxValue)
            {
                return true;
            }

            return false;
        }
    }
}
