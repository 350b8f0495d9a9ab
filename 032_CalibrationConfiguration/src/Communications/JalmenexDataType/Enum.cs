/*
 * Jalmenex descriptor that reuses U's unsigned layout, 2 bytes and binary by default. With no
 * XmlType it is written under its class name.
 */
namespace Calibration.Configuration.Communications.JalmenexDataType
{
    public class Enum : U
    {
        private Enum() : base(2)
        {
        }

        public Enum(int size = 2, bool isBcd = false) : base(size, isBcd)
        {
        }

        public override object Clone()
        {
            return new Enum(Size, IsBcd);
        }

        public override string ToString() => nameof(Enum);
    }
}
