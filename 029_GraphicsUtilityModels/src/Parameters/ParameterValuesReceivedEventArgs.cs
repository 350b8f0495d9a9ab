/*
 * Wraps a batch of parameter results and stamps it with the time the event object is built.
 */
using System;
using System.Collections.Generic;

namespace GraphicsUtility.Models.Parameters;
public class ParameterValuesReceivedEventArgs : EventArgs
{
    public ParameterValuesReceivedEventArgs(IEnumerable<GetParameterValueResult> paramsData)
    {
        ParametersData = paramsData;
        // DateTime.Now gives local time, not UTC.
        Date = DateTime.Now;
    }

    public IEnumerable<GetParameterValueResult> ParametersData { get; }

    public DateTime Date { get; }
}
