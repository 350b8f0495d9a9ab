/*
 * General-purpose status values; Unknown is zero, so an unset field reads as Unknown.
 */
using CalibrationCaseCommon.ViewModels.GridViewModel;

namespace CalibrationCaseCommon.Types
{
    //обобщенный тип статусуов
    public enum Statuses
    {
        Unknown = 0,
        Normal,
        Changed,
        Error,
        Ok,
        Fail
    }
}
