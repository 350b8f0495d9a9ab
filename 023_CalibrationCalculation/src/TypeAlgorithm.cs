/*
 * Selects which calculation the factory builds for a calibration.
 */
namespace Calibration.Calculation
{
    public enum TypeAlgorithm
    {
        Incline = 0,
        DeltaTwoPoint = 1,
        Polynomial1 = 2,
        Polynomial2 = 3,
        HyperboleTwoPoint = 4
    }
}
