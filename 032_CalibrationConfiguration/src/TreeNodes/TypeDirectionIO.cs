/*
 * Out is a separate value (2), not an alias of Output (1).
 */
namespace Calibration.Configuration.TreeNodes
{
    public enum TypeDirectionIO
    {
        Input,
        Output,
        Out
    }
}
