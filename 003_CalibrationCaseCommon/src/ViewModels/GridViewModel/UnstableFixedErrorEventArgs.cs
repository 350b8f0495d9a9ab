/*
 * Extends fixed-error event data with a percentage, stored alongside the error type given to the
 * base constructor.
 */
namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    public class UnstableFixedErrorEventArgs : FixedErrorEventArgs
    {
        public double Percent { get; }

        public UnstableFixedErrorEventArgs(TypeFixedError error, double percent) : base(error)
        {
            this.Percent = percent;
        }
    }
}
