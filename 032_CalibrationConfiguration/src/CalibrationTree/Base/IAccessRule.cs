using System;

namespace Calibration.Configuration.CalibrationTree.Base
{
    /// <summary>
    /// Contract for an access rule in the calibration tree; Type holds its kind as a string.
    /// </summary>
    public interface IAccessRule
    {
        /// <summary>
        /// Gets or sets type
        /// </summary>        
        string Type { get; set; }
    }
}
