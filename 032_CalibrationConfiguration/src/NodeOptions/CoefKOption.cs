/*
 * Adds no members to CoefOption and is serialized under the contract name coefK.
 */
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.NodeOptions
{
    [Serializable]
    [DataContract(Name = "coefK", Namespace = "config")]
    public class CoefKOption : CoefOption
    {
    }
}
