/*
 * Event data that carries which fixed-error type occurred; the value is set once in the
 * constructor.
 */
using System;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    public class FixedErrorEventArgs : EventArgs
    {
        public TypeFixedError Error { get; }

        public FixedErrorEventArgs(TypeFixedError error)
        {
            this.Error = error;

        }
    }
}
