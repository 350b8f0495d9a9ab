/*
 * Draws a dashed crosshair on a chart canvas: four line segments that stop just short of the
 * cursor, plus two labels for the X and Y values. The caller gives the drawing size with SetBounds
 * and adds the shapes to a Canvas with Attach. After that, SetPoint moves the shapes, SetText
 * fills the labels, and Show or Hide changes their visibility. All shapes are built once in the
 * constructor and reused, so moving the cursor only rewrites endpoints and transforms. Every shape
 * starts transparent and shares one opacity transition, so Show and Hide fade rather than switch.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Media;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace GraphicsUtility.App.Models.Chart
{
    public class ChartCursorTracker
    {
        private const double _trackThickness = 1;
        private readonly IBrush _trackLineBrush = ChartCursorTrackerConstants.TrackLineBrush;
        /// <summary>
        /// One dash list (5 on, 2 off) is shared by all four lines, so changing its contents would
        /// restyle every segment at once.
        /// </summary>
        private readonly AvaloniaList<double> _trackDashArray = new() { 5, 2 };

        private readonly IBrush _fontColor = Extensions.BrushExtensions.ParseBrush("rgb(0,0,0)");

        private const double _fontSize = 8.6;
        private Line Line1 { get; set; }
        private Line Line2 { get; set; }
        private Line Line3 { get; set; }
        private Line Line4 { get; set; }
        private Point Point { get; set; }
        /// <summary>
        /// Width and Height stay 0 until SetBounds is called. SetPoint reads them for the far ends
        /// of the right and bottom segments, so SetBounds must come first. With zeros, the right
        /// segment would end at x = -10 and the bottom one at y = -18.
        /// </summary>
        private double Width { get; set; }
        private double Height { get; set; }
        private Label XText { get; }
        private Label YText { get; }
        /// <summary>
        /// The same transition instance goes into every shape's Transitions, so all opacity changes
        /// animate the same way.
        /// </summary>
        private readonly DoubleTransition _transition = TransitionConstants.GetDefaultOpacityTransition();

        public ChartCursorTracker()
        {
            // ZIndex 53 keeps the labels and lines above the series paths (ZIndex 2) and their hit
            // areas (ZIndex 3).
            YText = new Label
            {
                Opacity = 0,
                Transitions = new() { _transition },
                Foreground = _fontColor,
                FontSize = _fontSize,
                BorderBrush = ChartCursorTrackerConstants.TrackerLabelBorderColor,
                BorderThickness = new Thickness(1, 1, 1, 1),
                Name = "trackerYText",
                Background = ChartCursorTrackerConstants.TrackerTextBackground,
                ZIndex = 53,
                Padding = new Thickness(1, 1, 1, 1)
            };

            XText = new Label
            {
                Opacity = 0,
                Transitions = new() { _transition },
                Foreground = _fontColor,
                FontSize = _fontSize,
                BorderBrush = ChartCursorTrackerConstants.TrackerLabelBorderColor,
                BorderThickness = new Thickness(1, 1, 1, 1),
                Name = "trackerXText",
                Background = ChartCursorTrackerConstants.TrackerTextBackground,
                ZIndex = 53,
                Padding = new Thickness(0, 0, 0, -2)
            };          

            // Each line starts as a zero-length segment at the origin and is invisible. Its Name
            // is the key that Attach uses to detect an existing copy.
            Line1 = new Line
            {
                EndPoint = new Point(0, 0),
                StartPoint = new Point(0, 0),
                Stroke = _trackLineBrush,
                StrokeThickness = _trackThickness,
                StrokeDashArray = _trackDashArray,
                Name = "trackerLine1",
                Transitions = new() { _transition },
                Opacity = 0,
                ZIndex = 53
            };

            Line2 = new Line
            {
                EndPoint = new Point(0, 0),
                StartPoint = new Point(0, 0),
                Stroke = _trackLineBrush,
                StrokeThickness = _trackThickness,
                StrokeDashArray = _trackDashArray,
                Name = "trackerLine2",
                Transitions = new() { _transition },
                Opacity = 0,
                ZIndex = 53
            };

            Line3 = new Line
            {
                EndPoint = new Point(0, 0),
                StartPoint = new Point(0, 0),
                Stroke = _trackLineBrush,
                StrokeThickness = _trackThickness,
                StrokeDashArray = _trackDashArray,
                Name = "trackerLine3",
                Transitions = new() { _transition },
                Opacity = 0,
                ZIndex = 53
            };

            Line4 = new Line
            {
                EndPoint = new Point(0, 0),
                StartPoint = new Point(0, 0),
                Stroke = _trackLineBrush,
                StrokeThickness = _trackThickness,
                StrokeDashArray = _trackDashArray,
                Name = "trackerLine4",
                Transitions = new() { _transition },
                Opacity = 0,
                ZIndex = 53
            };
        }

        /// <summary>
        /// Only stores the size and redraws nothing; the new bounds take effect on the next
        /// SetPoint.
        /// </summary>
        public void SetBounds(double width, double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Adds each shape only if no child with the same name is already on the canvas, so
        /// repeated calls do not duplicate shapes. Because matching is by name only, a shape with
        /// the same name from another tracker stops this tracker's own shape from being added.
        /// </summary>
        public void Attach(Canvas parent)
        {
            IEnumerable<Line> lines = GetLines();

            // The list is taken before anything is added, so shapes added during this call are not
            // in it. That is fine because every shape has a distinct name.
            List<Control> children = parent.Children.Where(x => !string.IsNullOrWhiteSpace(x.Name)).ToList();
            // Lines are checked only against children that are Lines with "trackerLine" in their
            // names, while the labels below are checked against every named child.
            List<Control> childrenLines = children.Where(x => x.Name != null && x.Name.Contains("trackerLine") && x is Line).ToList();
            foreach (Line line in lines)
            {               
                bool childExists = childrenLines.Any(x => !string.IsNullOrWhiteSpace(x.Name) && x.Name.Equals(line.Name));
                if (childExists)
                {
                    continue;
                }

                parent.Children.Add(line);
            }

            bool xChildExists = children.Any(x => !string.IsNullOrWhiteSpace(x.Name) && x.Name.Equals(XText.Name));
            if (!xChildExists)
            {
                parent.Children.Add(XText);
            }

            bool yChildEXists = children.Any(x => !string.IsNullOrWhiteSpace(x.Name) && x.Name.Equals(YText.Name));
            if (!yChildEXists)
            {
                parent.Children.Add(YText);
            }
        }

        /// <summary>
        /// The strings are shown as given; any formatting is the caller's job.
        /// </summary>
        public void SetText(string xText, string yText)
        {
            XText.Content = xText;
            YText.Content = yText;
        }

        /// <summary>
        /// Shapes stay on the canvas and only fade to transparent, so Show can bring them back
        /// without calling Attach again.
        /// </summary>
        public void Hide()
        {
            foreach (Line line in GetLines())
            {
                line.Opacity = 0;
            }

            XText.Opacity = 0;
            YText.Opacity = 0;
        }

        public void Show()
        {

            foreach (Line line in GetLines())
            {
                line.Opacity = 1;
            }

            XText.Opacity = 1;
            YText.Opacity = 1;
        }

        /// <summary>
        /// Each segment stops 5 px short of (x, y), leaving a 10 px gap around the cursor. The
        /// horizontal pair runs from x = 43 to Width - 10, and the vertical pair from y = 10 to
        /// Height - 18. Example with Width 400, Height 300 and the cursor at (100, 150): Line1 runs
        /// (43,150)-(95,150), Line2 (105,150)-(390,150), Line3 (100,10)-(100,145) and Line4
        /// (100,155)-(100,282).
        /// </summary>
        public void SetPoint(double x, double y)
        {
            Point = new Point(x, y);

            Line1.StartPoint = new Point(43, y);
            Line1.EndPoint = new Point(x - 5, y);

            Line2.StartPoint = new Point(x + 5, y);
            Line2.EndPoint = new Point(Width - 10, y);

            Line3.StartPoint = new Point(x, 10);
            Line3.EndPoint = new Point(x, y - 5);

            Line4.StartPoint = new Point(x, y + 5);
            Line4.EndPoint = new Point(x, Height - 18);

            // The labels move by render transform. For the example cursor, XText lands at (65,
            // 282) on the bottom edge and YText at (-1, 138) on the left edge.
            XText.RenderTransform = new TranslateTransform(x - 35, Height - 18);
            YText.RenderTransform = new TranslateTransform(-1, y - 12);
        }
        
        /// <summary>
        /// Returns a new array on every call, always ordered Line1 to Line4.
        /// </summary>
        private IEnumerable<Line> GetLines() => new[] { Line1, Line2, Line3, Line4 };
    }
}
