/*
 * Decodes a node's packed property bytes through overlapping fields. Byte 0 holds the value type
 * in its low nibble and the base size in its high nibble. Byte 1 holds extra size bits, a packed
 * flag and a write-only flag, and byte 2 holds the top of FullValue.
 */
using System;
using System.Runtime.InteropServices;
using CommonMxCommunication.ExtensionMethods;

namespace CommonMxCommunication.DeviceStructs
{
    [StructLayout(LayoutKind.Explicit)]
    public struct NodeProperty
    {
        [FieldOffset(0)]
        private readonly byte _typeAndSize;

        [FieldOffset(1)]
        private readonly byte _sizePackedAndEmpty;

        [FieldOffset(0)]
        private readonly Int16 _typeSizePackedAndEmpty;

        [FieldOffset(0)]
        private readonly byte _complexType;

        [FieldOffset(1)]
        private readonly byte _complexTypeAndProperties;

        [FieldOffset(2)]
        private readonly byte _valueAddresAndAlwaysOne;

        public ValueTypes ValueType
        {
            get
            {
                return (ValueTypes)(_typeAndSize & 0xF);
            }
        }

        public bool IsPacked
        {
            get
            {
                // True only when byte 1 shifted right by 3 equals 1: 0x08 or 0x0F is packed, 0x18
                // is not.
                return ((_sizePackedAndEmpty) >> 3) == 1;
            }
        }

        public bool IsWriteOnly
        {
            get
            {
                return (_complexTypeAndProperties & 0x10) != 0x10;
            }
        }

        public int ComplexType
        {
            get
            {
                return _typeSizePackedAndEmpty.ValueFromRange(0, 11);
            }
        }

        public int FullValue
        {
            get
            {
                // Combines three bytes into 24 bits. The Int16 is read as unsigned, so a set bit 15
                // stays part of the low 16 bits.
                return (ushort)_typeSizePackedAndEmpty + (_valueAddresAndAlwaysOne << 16);
            }
        }

        public Int64 ValueSize
        {
            get
            {
                // The three low bits of byte 1 extend the size above four bits: byte 0 of 0x35 and
                // byte 1 of 0x02 give 3 plus 32, a size of 35.
                var baseSize = _typeAndSize >> 4;
                var computedExtraSize = (_sizePackedAndEmpty & 0x7) << 4;
                return baseSize + computedExtraSize;
            }
        }
    }
}
