/*
 * Immutable event data: every value comes from the caller and is fixed in the constructor, and
 * nothing here computes a duration or checks that the end follows the start.
 */
using System;

namespace GraphicsUtility.Models.Events;
public class RequestCompletedEventArgs : EventArgsBase
{
    public DateTime RequestStartDate { get; }

    public DateTime RequestEndDate { get; }

    public int RequestNumber { get; }

    public bool IsFirstRequest { get; }

    public RequestCompletedEventArgs(DateTime requestStartDate, DateTime requestEndDate, int requestNumber, bool isFirstRequest)
    {
        RequestStartDate = requestStartDate;
        RequestEndDate = requestEndDate;
        // Stored as given, with no range check.
        RequestNumber = requestNumber;
        IsFirstRequest = isFirstRequest;
    }
}
