/*
 * A parameter event whose base flags are always passed as true, false.
 */
namespace GraphicsUtility.App.Models;

public class ConstantParameterEventArgs : ParameterEventArgs
{
    public ConstantParameterEventArgs(Guid parameterId)
        : base(parameterId, true, false)
    {
    }
}
