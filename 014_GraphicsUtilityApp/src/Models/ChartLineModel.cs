/*
 * Holds one chart segment: its two end points, which can be replaced, and the numbers of those
 * points, which are fixed at construction.
 */
using GraphicsUtility.App.Models.Chart;

namespace GraphicsUtility.App.Models
{
    public class ChartLineModel
    {
        public ChartLineModel(PointModel start, PointModel end, int startPointNumber, int endPointNumber)
        {
            Start = start;
            End = end;
            StartPointNumber = startPointNumber;
            EndPointNumber = endPointNumber;
        }

        public PointModel Start { get; set; }

        public PointModel End { get; set; }

        public int StartPointNumber { get; }

        public int EndPointNumber { get; }
    }
}
