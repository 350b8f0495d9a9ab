/*
 * Jalmenex descriptor named I, 2 bytes and binary unless told otherwise; Clone copies Size and
 * IsBcd, which are all it holds.
 */
namespace Calibration.Configuration.Communications.JalmenexDataType
{
    public class I : JalmenexBcdable
    {
        private I()
        {
        }

        public I(int size = 2, bool isBcd = false)
        {
            Size = size;
            IsBcd = isBcd;
        }

        public override object Clone()
        {
            return new I(Size, IsBcd);
        }

        public override string ToString() => "I";
    }
}
