using GraphicsUtility.Hart.Models.Enums;

namespace GraphicsUtility.Hart.Interfaces;

/// <summary>
/// Represents interface for read parameter values from HART command read buffers.
/// </summary>
public interface IHartReadCommandValuesGetter
{
    /// <summary>
    /// Fills data container with needed parameter value.
    /// </summary>
    /// <param name="readParameter">Hart read parameter.</param>
    /// <param name="sharedBuffer">Shared buffer instance.</param>
    object GetValue(HartParameter readParameter, ISharedBuffer sharedBuffer);
}
