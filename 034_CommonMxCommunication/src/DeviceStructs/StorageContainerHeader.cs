/*
 * Holds the header fields of a storage container and unpacks three sizes from AddressSizeBitField,
 * each stored as the size minus 1.
 */
using System.Collections.Specialized;

namespace CommonMxCommunication.DeviceStructs
{
    public struct StorageContainerHeader
    {
        public ushort Crc16;
        public byte ConfigurationAge;
        public byte ConfigurationVersion;
        public uint ConfigurationBodySize;
        public HeaderGeneralOptions GeneralOptions;
        public uint NodeOffset;
        public uint StringOffset;
        public byte AddressSizeBitField;

        public int NodeValueSize
        {
            get
            {
                var bitvector = new BitVector32(AddressSizeBitField);
                // A section with maximum 3 spans bits 0 and 1, so NodeValueSize ranges from 1 to
                // 4.
                var sectionNodeValueSize = BitVector32.CreateSection(3);
                return bitvector[sectionNodeValueSize] + 1;
            }
        }

        public int PropertySize
        {
            get
            {
                var bitvector = new BitVector32(AddressSizeBitField);
                var sectionNodeValueSize = BitVector32.CreateSection(3);
                // The one-bit section follows at bit 2; DescriptorSize's first section, with
                // maximum 4, spans three bits and so puts its flag at bit 3.
                var sectionPropertySize = BitVector32.CreateSection((1 << 1) - 1, sectionNodeValueSize);
                return bitvector[sectionPropertySize] + 1;
            }
        }

        /// <summary>
        /// With AddressSizeBitField 10 (binary 1010), NodeValueSize is 3, PropertySize is 1 and
        /// DescriptorSize is 2.
        /// </summary>
        public int DescriptorSize
        {
            get
            {
                var bitvector = new BitVector32(AddressSizeBitField);
                var sectionNodeValueSize = BitVector32.CreateSection(4);
                var sectionPropertySize = BitVector32.CreateSection((1 << 1) - 1, sectionNodeValueSize);
                return bitvector[sectionPropertySize] + 1;
            }
        }
    }
}
