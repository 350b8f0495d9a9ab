/*
 * Holds two read-only shared defaults, a percentage value and a column width.
 */
namespace CalibrationCaseMx210.Common
{
    internal static class Default
    {
        public static readonly double SignalRangePercentMm = 10.0;

        public static readonly int CoefWidthColumn = 75;
    }
}
