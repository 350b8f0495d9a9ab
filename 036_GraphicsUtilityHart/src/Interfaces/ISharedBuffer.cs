namespace GraphicsUtility.Hart.Interfaces;

/// <summary>
/// Represents interface of HART communication shared buffer.
/// </summary>
public interface ISharedBuffer
{
    /// <summary>
    /// Resets buffer state.
    /// </summary>
    void Reset();
}
