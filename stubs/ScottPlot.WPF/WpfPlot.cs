// Stand-in for the ScottPlot.WPF 4.x chart control, which no registry here serves: the members
// DashboardPage calls. It keeps the series and axis limits it is given and draws each series as a
// polyline inside the axis limits; it has no ticks, styles or legend drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ScottPlot
{
    public enum MarkerShape { filledCircle }

    public enum LineStyle { Solid }

    public enum Alignment { UpperLeft }

    public interface IStyle
    {
    }

    public static class Style
    {
        public static IStyle Light1 { get; } = new NamedStyle();

        private sealed class NamedStyle : IStyle
        {
        }
    }

    public class Axis
    {
        public void Line(bool visible)
        {
        }

        public void Grid(bool enable)
        {
        }

        public void TickLabelFormat(string format, bool dateTimeFormat)
        {
        }
    }

    public class Plot
    {
        internal List<(double[] Xs, double[] Ys, float LineWidth)> Plottables { get; } = new();
        public Axis XAxis { get; } = new();
        public Axis XAxis2 { get; } = new();
        public Axis YAxis2 { get; } = new();
        internal (double Min, double Max) LimitsX { get; private set; } = (-10, 10);
        internal (double Min, double Max) LimitsY { get; private set; } = (-10, 10);

        public void SetAxisLimitsX(double xMin, double xMax) => LimitsX = (xMin, xMax);

        public void SetAxisLimitsY(double yMin, double yMax) => LimitsY = (yMin, yMax);

        public void Clear() => Plottables.Clear();

        public void Style(IStyle style)
        {
        }

        public void AddScatter(double[] xs, double[] ys, System.Drawing.Color? color, float lineWidth, float markerSize,
            MarkerShape markerShape, LineStyle lineStyle, string label) => Plottables.Add((xs, ys, lineWidth));

        public void Legend(bool enable, Alignment location)
        {
        }
    }

    namespace Control
    {
        public enum QualityMode { Low }

        public class Configuration
        {
            /// <summary>
            /// There is no mouse zoom or pan here, so these settings change nothing.
            /// </summary>
            public bool ScrollWheelZoom { get; set; }
            public QualityMode Quality { get; set; }
            public bool LockVerticalAxis { get; set; }
        }
    }

    public class WpfPlot : UserControl
    {
        private static readonly Brush[] Brushes = { System.Windows.Media.Brushes.SteelBlue, System.Windows.Media.Brushes.OrangeRed, System.Windows.Media.Brushes.SeaGreen };
        private readonly Canvas _canvas = new() { ClipToBounds = true };

        public Plot Plot { get; } = new();
        public Control.Configuration Configuration { get; } = new();

        public event EventHandler? RightClicked;

        public WpfPlot()
        {
            Content = _canvas;
            RightClicked += DefaultRightClickEvent;
            SizeChanged += (_, _) => Refresh();
        }

        public void DefaultRightClickEvent(object? sender, EventArgs e)
        {
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            RightClicked?.Invoke(this, e);
        }

        /// <summary>Redraws every series scaled into the current axis limits.</summary>
        public void Refresh()
        {
            _canvas.Children.Clear();
            double width = ActualWidth, height = ActualHeight;
            var (xMin, xMax) = Plot.LimitsX;
            var (yMin, yMax) = Plot.LimitsY;
            if (width <= 0 || height <= 0 || xMax <= xMin || yMax <= yMin) return;
            for (var i = 0; i < Plot.Plottables.Count; i++)
            {
                var scatter = Plot.Plottables[i];
                var line = new Polyline { Stroke = Brushes[i % Brushes.Length], StrokeThickness = scatter.LineWidth };
                foreach (var k in Enumerable.Range(0, Math.Min(scatter.Xs.Length, scatter.Ys.Length)))
                    line.Points.Add(new Point((scatter.Xs[k] - xMin) / (xMax - xMin) * width,
                        height - (scatter.Ys[k] - yMin) / (yMax - yMin) * height));
                _canvas.Children.Add(line);
            }
        }
    }
}
