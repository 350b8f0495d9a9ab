/*
 * Outcome of reading one parameter from one device: ids, value, status and error text, stamped
 * with the local time the result was built.
 */
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Models.Parameters;

public enum GetParameterValueStatus
{
    Ok,
    Error,
    Timeout,
    Success = Ok,
}

public class GetParameterValueResult
{
    /// <summary>
    /// Status defaults to Ok and the error to empty, so a successful read needs only ids and a
    /// value.
    /// </summary>
    public GetParameterValueResult(
        Guid deviceId,
        Guid paramId,
        ParameterValueBase value,
        GetParameterValueStatus status = GetParameterValueStatus.Ok,
        string error = "")
    {
        this.DeviceId = deviceId;
        this.ParameterId = paramId;
        Date = DateTime.Now;
        this.Value = value;
        this.Status = status;
        this.ErrorMessage = error;
    }

    public Guid DeviceId { get; }
    public Guid ParameterId { get; }
    public DateTime Date { get; }
    public ParameterValueBase Value { get; }
    private GetParameterValueStatus Status { get; }
    public string ErrorMessage { get; }

    public bool IsError() => this.Status == GetParameterValueStatus.Error;
    public bool IsOk() => this.Status == GetParameterValueStatus.Ok;
    /// <summary>
    /// Stays null until SetLastBecomeOnlineDate is called; it is the only member that changes after
    /// construction.
    /// </summary>
    public DateTime? LastBecomeOnlineDate { get; private set; }

    public void SetLastBecomeOnlineDate(DateTime dateTime)
    {
        this.LastBecomeOnlineDate = dateTime;
    }
}
