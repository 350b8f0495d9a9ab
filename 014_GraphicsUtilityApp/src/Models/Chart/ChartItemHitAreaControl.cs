/*
 * Gives a series an invisible, wider target for the pointer: one transparent Line per segment,
 * sized by the thickness from ParameterChartData and showing the parameter name as a tooltip.
 * Entering or leaving any of these lines updates one shared flag and calls the owner's callbacks.
 * A press becomes a ChartItemPointerPressedEventArgs that carries the button, position, parameter,
 * series and line. Each line is keyed by a name built from the series id and the segment's
 * endpoint ids. Update uses these names to reconcile the lines with a new segment list.
 */
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Media;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Models.Chart.ChartData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GraphicsUtility.App.Models.Chart
{
    public class ChartItemEventArgs : EventArgs
    {
        public ChartItemEventArgs(Guid? chartItemId)
        {
            ChartItemId = chartItemId;
        }

        public Guid? ChartItemId { get; set; }
    }
    
    public class ChartItemHitAreaControl
    {
        private List<Line> Lines { get; }
        private Guid SeriesId { get; }
        private double Thickness { get; set; }
        private string ParameterName { get; set; }
        private Guid ParameterId { get; set; }
        /// <summary>
        /// One flag is shared by all lines, so it reflects the most recent enter or exit on any of
        /// them.
        /// </summary>
        private bool _isPointerOver = false;
        private readonly EventHandler OnHitAreaPointerEntered;
        private readonly EventHandler OnHitAreaPointerExited;
        private readonly EventHandler<ChartItemPointerPressedEventArgs> _onChartItemPointerPressed;

        public ChartItemHitAreaControl(
            List<ChartLineControl> lineControls,
            ParameterChartData parameterChartData,
            EventHandler onHitAreaPointerEntered,
            EventHandler onHitAreaPointerExited,
            Guid seriesId,
            EventHandler<ChartItemPointerPressedEventArgs> onChartItemPointerPressed)
        {
            ParameterName = parameterChartData.ParameterName;
            ParameterId = parameterChartData.ParameterId;
            SeriesId = seriesId;
            Thickness = parameterChartData.GetHitAreaThickenes();
            OnHitAreaPointerEntered = onHitAreaPointerEntered;
            OnHitAreaPointerExited = onHitAreaPointerExited;
            _onChartItemPointerPressed = onChartItemPointerPressed;
            Lines = new List<Line>();
            foreach (ChartLineControl chartLineControl in lineControls)
            {
                Line line = CreateLine(chartLineControl);
                Lines.Add(line);
            }
        }

        public void Attach(Canvas canvas)
        {
            foreach (Line line in Lines)
            {
                AttachLine(line, canvas);
            }
        }
        
        /// <summary>
        /// Any child with the same name is removed first, so attaching again replaces the line
        /// rather than adding a second copy.
        /// </summary>
        private static void AttachLine(Control line, Canvas canvas)
        {
            canvas.RemoveByName(line.Name);
            canvas.Children.Add(line);
        }

        /// <summary>
        /// Ignores senders that are not Lines. The position is measured relative to the line that
        /// was pressed, not the canvas.
        /// </summary>
        private void OnLinePointerPressed(object sender, PointerPressedEventArgs pointerPressedEventArgs)
        {          
            var isRightMouseBtn = pointerPressedEventArgs.IsRightMouseBtn();
            if (sender is not Line line)
            {
                return;
            }
            var point = pointerPressedEventArgs.GetPosition(line);
            var chartItemPointerPressedEventArgs = new ChartItemPointerPressedEventArgs(isRightMouseBtn, point, ParameterId, SeriesId, line);
            _onChartItemPointerPressed.Invoke(this, chartItemPointerPressedEventArgs);
        }

        public void Remove(Canvas canvas)
        {
            foreach (Line line in Lines)
            {
                RemoveLine(line, canvas);
            }
        }

        /// <summary>
        /// Unhooks the three handlers before taking the line off the canvas by name. The line
        /// itself stays in Lines.
        /// </summary>
        private void RemoveLine(InputElement line, Canvas canvas)
        {
            line.PointerEntered -= PointerEntered;
            line.PointerExited -= PointerExited;
            line.PointerPressed -= OnLinePointerPressed;
            canvas.RemoveByName(line.Name);
        }

        /// <summary>
        /// Thickness and name are refreshed first so that lines updated or created below use the
        /// new values. Example: Lines holds A-B, B-C and C-D, and the new list is B-C, C-D, D-E.
        /// B-C and C-D are updated in place, D-E is created and attached, and A-B is detached and
        /// dropped.
        /// </summary>
        public void Update(List<ChartLineControl> lineControls, ParameterChartData parameterChartData, Canvas canvas)
        {
            Thickness = parameterChartData.GetHitAreaThickenes();
            ParameterName = parameterChartData.ParameterName;

            HashSet<string> existNames = new HashSet<string>();
            foreach (ChartLineControl chartLineControl in lineControls)
            {
                var chartLineName = FormatName(chartLineControl);
                existNames.Add(chartLineName);
                var line = Lines.FirstOrDefault(l => l.ContainsName(chartLineName));
                if (line == null)
                {
                    Line newLine = CreateLine(chartLineControl);
                    Lines.Add(newLine);
                    AttachLine(newLine, canvas);
                    continue;
                }

                UpdateLine(line, chartLineControl);
            }

            // Lines without a name are never removed, but every line made by CreateLine has a
            // name.
            var removeLines = Lines.Where(l => l.Name != null && !existNames.Contains(l.Name)).Select(l => l).ToList();
            foreach (var line in removeLines)
            {
                RemoveLine(line, canvas);
                Lines.Remove(line);
            }
        }

        public bool IsPointerOver()
        {
            return _isPointerOver;
        }
        
        private Line CreateLine(ChartLineControl chartLineControl)
        {
            Line line = new Line
            {
                Stroke = ChartConstants.TransparentBrush,
                ZIndex = 3,
                Cursor = CursorConstants.CrossCursor,
                Name = FormatName(chartLineControl)
            };
            line.PointerEntered += PointerEntered;
            line.PointerExited += PointerExited;
            line.PointerPressed += OnLinePointerPressed;
            // The new line gets its geometry, thickness and tooltip through the same path used for
            // existing lines.
            UpdateLine(line, chartLineControl);
            return line;
        }

        private void UpdateLine(Line line, ChartLineControl chartLineControl)
        {
            line.StartPoint = chartLineControl.StartPoint;
            line.EndPoint = chartLineControl.EndPoint;
            line.StrokeThickness = Thickness;
            // The render transform is reset to identity on every update.
            line.RenderTransform = new TranslateTransform(0, 0);
            ToolTip.SetTip(line, ParameterName);          
        }       

        private void PointerExited(object sender, EventArgs e)
        {
            _isPointerOver = false;
            OnHitAreaPointerExited.Invoke(this, EventArgs.Empty);
        }

        private void PointerEntered(object sender, EventArgs e)
        {
            _isPointerOver = true;
            OnHitAreaPointerEntered.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The same segment endpoints always give the same name. Update relies on this to find an
        /// existing line, and AttachLine relies on it to replace one.
        /// </summary>
        private string FormatName(ChartLineControl chartLineControl) => $"{SeriesId}-chartItemHitArea-{chartLineControl.StartPointId}-{chartLineControl.EndPointId}";
        public static bool IsHitArea(Control control) => control.ContainsName("chartItemHitArea");
    }
}
