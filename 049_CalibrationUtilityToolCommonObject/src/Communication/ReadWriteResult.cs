using System.Collections.Generic;
using System.Linq;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;

namespace CalibrationUtilityTool.CommonObject.Communication
{
    /// <summary>
    /// Результат записи параметров
    /// </summary>
    public class ReadWriteResult
    {
        public ReadWriteResult(IEnumerable<Parameter> successful)
            : this(successful, new List<Parameter>(), ReadWriteStatus.Success, string.Empty)
        {
        }

        public ReadWriteResult(IEnumerable<Parameter> successful, IEnumerable<Parameter> failed, ReadWriteStatus status, string message)
        {
            SuccessfulParameters = successful.ToList();
            FailedParameters = failed.ToList();
            Status = status;
            Message = message;
        }

        public ReadWriteStatus Status { get; }

        public string Message { get; }

        public IReadOnlyList<Parameter> SuccessfulParameters { get; }

        public IReadOnlyList<Parameter> FailedParameters { get; }

        /// <summary>
        /// Names of the parameters that were not written, one per line.
        /// </summary>
        public string GetFailedParameterList()
        {
            return string.Join("\n", FailedParameters.Select(p => p.Name));
        }
    }

    /// <summary>
    /// Статус записи: the members used by the calibration cases (Fail, DeviceFail, NotWritten,
    /// PartiallyWritten, FailWriting, FailCommunication) and by the device communications (Error,
    /// PartialComplete).
    /// </summary>
    public enum ReadWriteStatus
    {
        Success,
        // Nothing written; the names the calibration cases and the device communications use
        Fail,
        NotWritten = Fail,
        FailWriting = Fail,
        Error = Fail,
        // Some parameters written
        PartiallyWritten,
        PartialComplete = PartiallyWritten,
        // The device did not answer
        DeviceFail,
        FailCommunication = DeviceFail
    }
}
