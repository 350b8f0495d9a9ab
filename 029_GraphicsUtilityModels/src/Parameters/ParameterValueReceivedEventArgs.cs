/*
 * Event data for one received parameter value: the read result, when that parameter's request
 * started and ended, when the surrounding common request started, its request number, the device
 * name and whether it was the first request. The inherited Date records when these args were
 * built.
 */
using GraphicsUtility.Models.Events;

namespace GraphicsUtility.Models.Parameters;

public class ParameterValueReceivedEventArgs(
    GetParameterValueResult getParameterValueResult,
    DateTime parameterRequestStartDate,
    DateTime parameterRequestEndDate, DateTime commonRequestStartDate,
    int requestNumber, string deviceName, bool isFirstRequest)
    : EventArgsBase
{
    public GetParameterValueResult GetParameterValueResult { get; } = getParameterValueResult;
    public DateTime ParameterRequestStartDate { get; } = parameterRequestStartDate;
    public DateTime ParameterRequestEndDate { get; } = parameterRequestEndDate;
    public DateTime CommonRequestStartDate { get; } = commonRequestStartDate;
    public int RequestNumber { get; } = requestNumber;
    public string DeviceName { get; } = deviceName;
    public bool IsFirstRequest { get; } = isFirstRequest;
}
