/*
 * Option without members, told apart only by its type and its contract name signal.
 */
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.NodeOptions
{
    [Serializable]
    [DataContract(Name = "signal", Namespace = "config")]
    public class SignalOption : NodeOption
    {
    }
}
