/*
 * Draws one data series on a canvas. A single Path holds all of the series' segments, and a
 * ChartItemHitAreaControl supplies wider transparent lines that receive pointer events. When the
 * hit area reports the pointer entering or leaving, this class thickens or restores the path and
 * then forwards a ParameterEventArgs to the caller's handlers. Presses skip this class and go
 * straight from the hit area to the caller's pressed handler. Colour, thickness and dash style
 * come from ParameterChartData and are applied again on every Update. Attach and UpdatePath
 * reapply the highlight state, so it survives detaching and reattaching.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Media;
using Avalonia.Threading;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Models.Chart.ChartData;
using System;
using System.Collections.Generic;
using System.Linq;
using Path = Avalonia.Controls.Shapes.Path;

namespace GraphicsUtility.App.Models.Chart
{
    public class ChartItemControl
    {
        /// <summary>
        /// The normal, non-highlighted style. HideHighlight restores the path from these values,
        /// and Highlight derives its thicker stroke from them.
        /// </summary>
        private double StrokeThickness { get; set; }
        private AvaloniaList<double> StrokeDashArray { get; set; }
        public Guid ParameterId { get; }
        private EventHandler<ParameterEventArgs> OnParameterChartItemPointerEntered { get; }
        private EventHandler<ParameterEventArgs> OnParameterChartItemPointerExited { get; }
        private SolidColorBrush Brush { get; set; }

        private readonly Guid _seriesId;
        /// <summary>
        /// Set only by the hit area's enter and exit callbacks. _isHigilighted can also be set from
        /// outside through Highlight.
        /// </summary>
        private bool _isPointerOver = false;
        private readonly ChartItemHitAreaControl _chartItemHitAreaControl;
        private readonly Path _path;
        private bool _isHigilighted = false;

        public ChartItemControl(
            List<ChartLineControl> lineControls,
            ParameterChartData parameterChartData,
            Guid seriesId,
            EventHandler<ParameterEventArgs> onParameterChartItemPointerEntered,
            EventHandler<ParameterEventArgs> onParameterChartItemPointerExited,
            EventHandler<ChartItemPointerPressedEventArgs> onChartItemPointerPressed)
        {
            ParameterId = parameterChartData.ParameterId;
            _seriesId = seriesId;
            OnParameterChartItemPointerEntered = onParameterChartItemPointerEntered;
            OnParameterChartItemPointerExited = onParameterChartItemPointerExited;
            Brush = Extensions.BrushExtensions.ParseBrush(parameterChartData.Color);

            StrokeThickness = parameterChartData.GetChartLineThickness();
            StrokeDashArray = parameterChartData.GetDashStyle();

            // The hit area does not exist yet at this point. IsPointerOver's null-conditional
            // makes UpdatePath treat the pointer as not over the series, so the path starts in its
            // normal style.
            _path = CreatePath();
            UpdatePath();
            _path.Data = CreateGeometry(lineControls);

            // The hit area receives this class's private enter and exit handlers, but the caller's
            // pressed handler directly, so clicks are not seen here.
            _chartItemHitAreaControl = new ChartItemHitAreaControl(
                lineControls,
                parameterChartData,
                PointerEntered,
                PointerExited,
                seriesId,
                onChartItemPointerPressed);
        }

        /// <summary>
        /// Any child already named like this path is removed first, so reattaching replaces the
        /// path instead of duplicating it. Series that share a seriesId also replace each other's
        /// path.
        /// </summary>
        public void Attach(Canvas canvas)
        {
            canvas.RemoveByName(_path.Name);
            canvas.Children.Add(_path);
            _chartItemHitAreaControl.Attach(canvas);

            if (IsPointerOver() || _isHigilighted)
            {
                Highlight();
            }
            else
            {
                HideHighlight();
            }           
        }

        public void Remove(Canvas canvas)
        {
            canvas.RemoveByName(_path.Name);
            _chartItemHitAreaControl.Remove(canvas);
        }
        /// <summary>
        /// Restores the brush, then reapplies either the highlighted or the normal style.
        /// HideHighlight also clears _isHigilighted, so an external highlight is dropped once the
        /// pointer is not over the series.
        /// </summary>
        private void UpdatePath()
        {
            _path.Stroke = Brush;

            if (IsPointerOver() || _isHigilighted)
            {
                Highlight();
            }
            else
            {
                HideHighlight();
            }
        }

        /// <summary>
        /// The path and the hit area are both rebuilt from every segment. For example, with 4
        /// segments the path draws 4 and the hit area keeps 4. Because hit-area Update removes
        /// lines it is not given, hit lines for segments no longer present are removed here.
        /// </summary>
        public void Update(List<ChartLineControl> lineControls, ParameterChartData parameterChartData, Canvas canvas)
        {
            Brush = Extensions.BrushExtensions.ParseBrush(parameterChartData.Color);

            StrokeThickness = parameterChartData.GetChartLineThickness();
            StrokeDashArray = parameterChartData.GetDashStyle();
            UpdatePath();

            _path.Data = CreateGeometry(lineControls);

            _chartItemHitAreaControl.Update(lineControls, parameterChartData, canvas);
        }

        /// <summary>
        /// Checks names through ContainsName against the fragment used by FormatPathName and the
        /// fragment used for hit-area line names.
        /// </summary>
        public static bool IsChartItem(Control control) =>
            control.ContainsName("chartItemLine") ||
                ChartItemHitAreaControl.IsHitArea(control);

        /// <summary>
        /// The flag and the highlight are set before the caller is notified, so the handler already
        /// sees the series highlighted.
        /// </summary>
        private void PointerEntered(object sender, EventArgs e)
        {
            var parameterEventArgs = new ParameterEventArgs(ParameterId);           
            _isPointerOver = true;
            Highlight();
            OnParameterChartItemPointerEntered.Invoke(this, parameterEventArgs);
        }

        private void PointerExited(object sender, EventArgs e)
        {            
            var parameterEventArgs = new ParameterEventArgs(ParameterId);
            _isPointerOver = false;
            HideHighlight();
            OnParameterChartItemPointerExited.Invoke(this, parameterEventArgs);           
        }

        public void HideHighlight()
        {
            _isHigilighted = false;
            _path.StrokeThickness = StrokeThickness;
            _path.StrokeDashArray = StrokeDashArray;
        }

        /// <summary>
        /// Triples the normal thickness (2 becomes 6) and clears the dashes so the line is solid.
        /// The path's thickness transition animates the change.
        /// </summary>
        public void Highlight()
        {
            _isHigilighted = true;
            _path.StrokeThickness = StrokeThickness * 3;
            _path.StrokeDashArray = new AvaloniaList<double>();
        }

        private Path CreatePath()
        {
            var path = new Path
            {
                StrokeDashOffset = 0,
                Transitions = new Transitions(),
                Name = FormatPathName(),
                ZIndex = 2,
                StrokeLineCap = PenLineCap.Round,
                Cursor = CursorConstants.CrossCursor,
                StrokeJoin = PenLineJoin.Round
            };
            path.Transitions.Add(TransitionConstants.GetChartDataStrokeThicknessTransition());
            return path;
        }

        /// <summary>
        /// Each segment becomes its own open, unfilled figure, so neighbouring segments are neither
        /// joined nor filled. An empty list gives an empty geometry. The context is disposed as the
        /// using block ends, which finishes the geometry before the caller receives it.
        /// </summary>
        private Geometry CreateGeometry(IReadOnlyList<ChartLineControl> lineControls)
        {
            StreamGeometry geom = new StreamGeometry();
            using (StreamGeometryContext geomContext = geom.Open())
            {
                for (var i = 0; i < lineControls.Count; i++)
                {
                    geomContext.BeginFigure(lineControls[i].StartPoint, false);
                    geomContext.LineTo(lineControls[i].EndPoint);
                    geomContext.EndFigure(false);
                }

                return geom;
            }
        }

        /// <summary>
        /// The null-conditional covers the call made during construction, before the hit area
        /// exists.
        /// </summary>
        private bool IsPointerOver()
        {
            return _isPointerOver || _chartItemHitAreaControl?.IsPointerOver() == true;
        }

        /// <summary>
        /// The path name depends only on the series id, which is what lets Attach and Remove find
        /// it on the canvas.
        /// </summary>
        private string FormatPathName() => $"{_seriesId}-chartItemLine";
    }
}
