/*
 * Outcome of reading or writing parameters: which ones were updated, which failed, an overall
 * status and a message. The short constructor describes full success with an empty failure list.
 * The long one takes every part from the caller.
 */
using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;

namespace Configurer.CommonObjects.CommunicationClasses
{
    public class ReadWriteResult
    {
        /// <summary>
        /// Sets Status to Success with an empty FailedParameters list. The message defaults to "".
        /// </summary>
        public ReadWriteResult(IReadOnlyList<Parameter> parameters, string message = "")
        {
            UpdatedParameters = parameters;
            FailedParameters = new List<Parameter>();
            Status = ReadWriteStatus.Success;
            Message = message;
        }

        public ReadWriteResult(IReadOnlyList<Parameter> updatedParameters, IReadOnlyList<Parameter> failedParameters,
                               ReadWriteStatus status, string message = "")
        {
            UpdatedParameters = updatedParameters;
            // Passed through as given, so it may be null if the caller supplies null.
            FailedParameters = failedParameters;
            Status = status;
            Message = message;
        }

        public string Message { get; private set; }

        public IReadOnlyList<Parameter> UpdatedParameters { get; private set; }

        public IReadOnlyList<Parameter> FailedParameters { get; private set; }

        public ReadWriteStatus Status { get; private set; }

        /// <summary>
        /// Parameters the device refused as out of range; null when the protocol does not tell.
        /// </summary>
        public IReadOnlyList<Parameter> FailedOutOfRangeParameters { get; set; }
    }
}
