/*
 * Jalmenex descriptor named U, 2 bytes and binary by default. Bool and Enum derive from it and
 * pass their size and BCD flag through its public constructor.
 */
namespace Calibration.Configuration.Communications.JalmenexDataType
{
    public class U : JalmenexBcdable
    {
        private U()
        {
        }

        public U(int size = 2, bool isBcd = false)
        {
            Size = size;
            IsBcd = isBcd;
        }

        public override object Clone()
        {
            return new U(Size, IsBcd);
        }

        public override string ToString() => "U";
    }
}
