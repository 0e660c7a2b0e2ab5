/*
 * Shows live charts of one Kafka broker's sampled metrics, plus an editor for its JMX and Jolokia
 * connection settings. Assigning BrokerMetadataModel copies its settings into the view model and
 * rebuilds five ScottPlot charts over the model's time and value arrays. A 4-second
 * System.Timers.Timer is started by the sampling button. On each tick it moves to the UI thread
 * and re-fits every chart's axes to the latest samples, while the model itself starts and stops
 * sampling. The settings editor opens and closes through the model's AddBrokerMetricsVisible flag,
 * OK writes the view model's values back to the model, and Close stops and disposes the timer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using KafkaAssistant.Utils;
using KafkaAssistant.ViewModels;
using KafkaAssistant.ViewModels.Kafka;
using System.Diagnostics;
using System.Timers;
using System.Windows.Threading;
using log4net;
using ScottPlot;
using Action = System.Action;

namespace KafkaAssistant.CustomControls.Pages
{
    public partial class DashboardPage
    {
        /// <summary>
        /// Only the catch in RefreshPlot writes to this logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DashboardPage));
        /// <summary>
        /// WPF runs PropertyChangedCallback each time a different model is assigned, and that
        /// callback is what rebuilds the charts.
        /// </summary>
        public static readonly DependencyProperty BrokerMetadataModelProperty = DependencyProperty.Register(
            nameof(BrokerMetadataModel), typeof(BrokerMetadataModel), typeof(DashboardPage),new PropertyMetadata(PropertyChangedCallback));

        /// <summary>
        /// Taken from the DataContext that InitializeComponent sets up. The cast throws if the XAML
        /// supplies any other type.
        /// </summary>
        private readonly DashboardPageViewModel _viewModel;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, not on the UI thread,
        /// which is why Circle dispatches.
        /// </summary>
        private readonly Timer _timer;
        public BrokerMetadataModel BrokerMetadataModel
        {
            get => (BrokerMetadataModel)GetValue(BrokerMetadataModelProperty);
            set => SetValue(BrokerMetadataModelProperty, value);
        }

        public DashboardPage()
        {
            InitializeComponent();
            _viewModel = (DashboardPageViewModel)DataContext;
            // The interval is in milliseconds. The timer starts disabled, so nothing refreshes
            // until SamplingButton_OnClick calls Start.
            _timer = new Timer { Interval = 4000, Enabled = false};
            _timer.Elapsed += Circle;
            // Detaches each chart's built-in right-click handler, so right-clicking these five
            // plots runs none of it.
            PartitionLeaderOfflinePartitionWpfPlot.RightClicked -= PartitionLeaderOfflinePartitionWpfPlot.DefaultRightClickEvent;
            PlotByteInWpfPlot.RightClicked -= PlotByteInWpfPlot.DefaultRightClickEvent;
            PlotByteOutWpfPlot.RightClicked -= PlotByteOutWpfPlot.DefaultRightClickEvent;
            MessagesPerMinWpfPlot.RightClicked -= MessagesPerMinWpfPlot.DefaultRightClickEvent;
            RequestHandlerIdleWpfPlot.RightClicked -= RequestHandlerIdleWpfPlot.DefaultRightClickEvent;
        }

        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Assigning null, or any value that is not a BrokerMetadataModel, changes nothing, and
            // the charts keep their previous series.
            if (d is DashboardPage page)
            {
                if (e.NewValue is BrokerMetadataModel brokerMetadataModel)
                {
                    // Host is copied here but OkButton_OnClick never writes it back, so it is
                    // display-only.
                    page._viewModel.Host = brokerMetadataModel.Host;
                    page._viewModel.TypeIndex = brokerMetadataModel.TypeIndex;
                    page._viewModel.JmxPort = brokerMetadataModel.JmxPort;
                    page._viewModel.AuthenticateIndex = brokerMetadataModel.AuthenticateIndex;
                    page._viewModel.JmxUsername = brokerMetadataModel.JmxUsername;
                    page._viewModel.JmxPassword = brokerMetadataModel.JmxPassword;
                    page._viewModel.JolokiaPort = brokerMetadataModel.JolokiaPort;
                    
                    // Each Plot* method ends with RefreshPlot, so the axes are fitted five times
                    // here. If the new model's arrays are still empty, Min/Max throws, and the
                    // catch stops the timer and calls StopSampling on this new model.
                    page.PlotPartitionLeaderOfflinePartition();
                    page.PlotByteOut();
                    page.PlotByteIn();
                    page.PlotMessagesPerMin();
                    page.PlotRequestHandlerIdle();
                }
            }
        }

        private void Circle(object source, ElapsedEventArgs e)
        {
            // Invoke blocks the timer thread until RefreshPlot finishes on the UI thread. WPF
            // controls may only be touched from that thread.
            Application.Current.Dispatcher.Invoke(new Action(RefreshPlot));
        }

        /// <summary>
        /// Fits each chart's axes to the current samples. The X axis shows the newest
        /// TimeWindow-wide window ending at the latest timestamp. The Y axis runs from the lowest
        /// value to 1.2 times the highest. For example, values 10..50 give a Y range of 10..60.
        /// When all values are equal, the top becomes min + 1 before scaling, so 5..5 becomes
        /// 5..7.2 and the axis never has zero height. Empty sample arrays make Min/Max throw, and
        /// that is handled by the catch below.
        /// </summary>
        private void RefreshPlot()
        {
            try
            {
                //更新时间
                if (BrokerMetadataModel == null)
                {
                    // Without a model there is nothing to fit. This also covers ticks that arrive
                    // after the model is cleared.
                    return;
                }
                // One timestamp drives all five X axes, so the charts stay aligned. Example:
                // latest 100 and TimeWindow 30 give an X range of 70..100.
                var lastTimestamp = BrokerMetadataModel.Times.Max();
                PartitionLeaderOfflinePartitionWpfPlot.Plot.SetAxisLimitsX(lastTimestamp - BrokerMetadataModel.TimeWindow, lastTimestamp);
                //更新Y轴最大最小值
                var min = BrokerMetadataModel.PartitionCountDataPoints.Min();
                var min2 = BrokerMetadataModel.LeaderCountDataPoints.Min();
                var min3 = BrokerMetadataModel.OfflinePartitionCountDataPoints.Min();
                var max = BrokerMetadataModel.PartitionCountDataPoints.Max();
                var max2 = BrokerMetadataModel.LeaderCountDataPoints.Max();
                var max3 = BrokerMetadataModel.OfflinePartitionCountDataPoints.Max();
                // Taking the extremes across all three series keeps every line inside the view.
                // Example: partitions 12, leaders 4, offline 0 give 0..12, then a Y range of
                // 0..14.4.
                var minR = Math.Min(Math.Min(min, min2), min3);
                var maxR = Math.Max(Math.Max(max, max2), max3);
                // Rounds to 4 decimals, so 0.123456 becomes 0.1235 before the equality check and
                // scaling.
                minR = Math.Round(minR, 4);
                maxR = Math.Round(maxR, 4);
                if (maxR <= minR)
                {
                    maxR = minR + 1;
                }
                PartitionLeaderOfflinePartitionWpfPlot.Plot.SetAxisLimitsY(minR, maxR * 1.2);
                PartitionLeaderOfflinePartitionWpfPlot.Refresh();

                PlotByteInWpfPlot.Plot.SetAxisLimitsX(lastTimestamp - BrokerMetadataModel.TimeWindow, lastTimestamp);
                min = BrokerMetadataModel.BytesInPerMinDataPoints.Min();
                max = BrokerMetadataModel.BytesInPerMinDataPoints.Max();
                // The byte charts use their single series' raw extremes without rounding, unlike
                // the other three charts.
                minR = min;
                maxR = max;
                if (maxR <= minR)
                {
                    maxR = minR + 1;
                }
                PlotByteInWpfPlot.Plot.SetAxisLimitsY(minR, maxR * 1.2);
                PlotByteInWpfPlot.Refresh();
                
                PlotByteOutWpfPlot.Plot.SetAxisLimitsX(lastTimestamp - BrokerMetadataModel.TimeWindow, lastTimestamp);
                min = BrokerMetadataModel.BytesOutPerMinDataPoints.Min();
                max = BrokerMetadataModel.BytesOutPerMinDataPoints.Max();
                minR = min;
                maxR = max;
                if (maxR <= minR)
                {
                    maxR = minR + 1;
                }
                PlotByteOutWpfPlot.Plot.SetAxisLimitsY(minR, maxR * 1.2);
                PlotByteOutWpfPlot.Refresh();
                
                MessagesPerMinWpfPlot.Plot.SetAxisLimitsX(lastTimestamp - BrokerMetadataModel.TimeWindow, lastTimestamp);
                min = BrokerMetadataModel.MessagesPerMinDataPoints.Min();
                min2 = BrokerMetadataModel.MessagesPerFiveMinDataPoints.Min();
                min3 = BrokerMetadataModel.MessagesPerFifteenMinDataPoints.Min();
                max = BrokerMetadataModel.MessagesPerMinDataPoints.Max();
                max2 = BrokerMetadataModel.MessagesPerFiveMinDataPoints.Max();
                max3 = BrokerMetadataModel.MessagesPerFifteenMinDataPoints.Max();
                minR = Math.Min(Math.Min(min, min2), min3);
                maxR = Math.Max(Math.Max(max, max2), max3);
                minR = Math.Round(minR, 4);
                maxR = Math.Round(maxR, 4);
                if (maxR <= minR)
                {
                    maxR = minR + 1;
                }
                MessagesPerMinWpfPlot.Plot.SetAxisLimitsY(minR, maxR * 1.2);
                MessagesPerMinWpfPlot.Refresh();

                RequestHandlerIdleWpfPlot.Plot.SetAxisLimitsX(lastTimestamp - BrokerMetadataModel.TimeWindow, lastTimestamp);
                // The idle-percent chart has one series, so its own rounded extremes set the
                // range.
                minR = BrokerMetadataModel.RequestHandlerAvgIdlePercentDataPoints.Min();
                maxR = BrokerMetadataModel.RequestHandlerAvgIdlePercentDataPoints.Max();
                minR = Math.Round(minR, 4);
                maxR = Math.Round(maxR, 4);
                if (maxR <= minR)
                {
                    maxR = minR + 1;
                }
                RequestHandlerIdleWpfPlot.Plot.SetAxisLimitsY(minR, maxR * 1.2);
                RequestHandlerIdleWpfPlot.Refresh();
            }
            catch (Exception e)
            {
                // Any failure ends auto-refresh and sampling together. They restart only when the
                // sampling button is pressed again.
                Logger.Error(e);
                _timer.Stop();
                BrokerMetadataModel?.StopSampling();
            }
        }

        /// <summary>
        /// Applied after the series are added. It turns off wheel zoom, uses low render quality and
        /// leaves the vertical axis unlocked for dragging.
        /// </summary>
        private void CommonPlotConfig(WpfPlot wpfPlot)
        {
            wpfPlot.Configuration.ScrollWheelZoom = false;
            wpfPlot.Configuration.Quality = ScottPlot.Control.QualityMode.Low;
            wpfPlot.Configuration.ScrollWheelZoom = false;
            wpfPlot.Configuration.LockVerticalAxis = false;
        }
        
        /// <summary>
        /// Clear comes first, so reassigning a broker replaces the series instead of stacking
        /// duplicates. The scatters are built over the broker's arrays. The "true" in
        /// TickLabelFormat reads X values as date-times, so TimeWindow is in those same units.
        /// </summary>
        private void PlotPartitionLeaderOfflinePartition()
        {
            PartitionLeaderOfflinePartitionWpfPlot.Plot.Clear();
            var xs = BrokerMetadataModel.Times;
            var ys = BrokerMetadataModel.PartitionCountDataPoints;
            var ys2 = BrokerMetadataModel.LeaderCountDataPoints;
            var ys3 = BrokerMetadataModel.OfflinePartitionCountDataPoints;
            PartitionLeaderOfflinePartitionWpfPlot.Plot.Style(ScottPlot.Style.Light1);
            PartitionLeaderOfflinePartitionWpfPlot.Plot.XAxis2.Line(false);
            PartitionLeaderOfflinePartitionWpfPlot.Plot.YAxis2.Line(false);
            PartitionLeaderOfflinePartitionWpfPlot.Plot.XAxis.Grid(false);
            // Arguments are: null for an automatic palette colour, line width 1, marker size 5,
            // filled circles, a solid line, and the legend label. All three series share the Times
            // array as X.
            PartitionLeaderOfflinePartitionWpfPlot.Plot.AddScatter(xs, ys, null, 1, 5, MarkerShape.filledCircle,LineStyle.Solid,  "Partition Count");
            PartitionLeaderOfflinePartitionWpfPlot.Plot.AddScatter(xs, ys2, null, 1, 5, MarkerShape.filledCircle,LineStyle.Solid,  "Leader Count");
            PartitionLeaderOfflinePartitionWpfPlot.Plot.AddScatter(xs, ys3, null, 1, 5, MarkerShape.filledCircle,LineStyle.Solid,  "Offline Partition Count");
            PartitionLeaderOfflinePartitionWpfPlot.Plot.Legend(true, Alignment.UpperLeft);
            CommonPlotConfig(PartitionLeaderOfflinePartitionWpfPlot);
            // Shown as hours:minutes:seconds because X values are treated as date-times.
            PartitionLeaderOfflinePartitionWpfPlot.Plot.XAxis.TickLabelFormat("HH:mm:ss", true);
            // Fits the axes immediately, so the chart does not wait for the first timer tick.
            RefreshPlot();

        }

        /// <summary>
        /// Same steps as PlotPartitionLeaderOfflinePartition, with the single bytes-out series.
        /// </summary>
        private void PlotByteOut()
        {
            PlotByteOutWpfPlot.Plot.Clear();
            var xs = BrokerMetadataModel.Times;
            var ys = BrokerMetadataModel.BytesOutPerMinDataPoints;
            PlotByteOutWpfPlot.Plot.Style(ScottPlot.Style.Light1);
            PlotByteOutWpfPlot.Plot.XAxis2.Line(false);
            PlotByteOutWpfPlot.Plot.YAxis2.Line(false);
            PlotByteOutWpfPlot.Plot.XAxis.Grid(false);
            PlotByteOutWpfPlot.Plot.AddScatter(xs, ys, null, 1, 5, MarkerShape.filledCircle,LineStyle.Solid,  "Bytes Out");
            PlotByteOutWpfPlot.Plot.Legend(true, Alignment.UpperLeft);
            CommonPlotConfig(PlotByteOutWpfPlot);
            PlotByteOutWpfPlot.Plot.XAxis.TickLabelFormat("HH:mm:ss", true);
            RefreshPlot();
        }
        
        
        /// <summary>
        /// Same steps, with the single bytes-in series.
        /// </summary>
        private void PlotByteIn()
        {
            PlotByteInWpfPlot.Plot.Clear();
            var xs = BrokerMetadataModel.Times;
            var ys = BrokerMetadataModel.BytesInPerMinDataPoints;
            PlotByteInWpfPlot.Plot.Style(ScottPlot.Style.Light1);
            PlotByteInWpfPlot.Plot.XAxis2.Line(false);
            PlotByteInWpfPlot.Plot.YAxis2.Line(false);
            PlotByteInWpfPlot.Plot.XAxis.Grid(false);
            PlotByteInWpfPlot.Plot.AddScatter(xs, ys, null, 1, 5, MarkerShape.filledCircle,LineStyle.Solid,  "Bytes In");
            PlotByteInWpfPlot.Plot.Legend(true, Alignment.UpperLeft);
            CommonPlotConfig(PlotByteInWpfPlot);
            PlotByteInWpfPlot.Plot.XAxis.TickLabelFormat("HH:mm:ss", true);
            RefreshPlot();
        }
        

        /// <summary>
        /// Same steps, with three message-rate series that share one Y range in RefreshPlot.
        /// </summary>
        private void PlotMessagesPerMin()
        {
            MessagesPerMinWpfPlot.Plot.Clear();
            var xs = BrokerMetadataModel.Times;
            var ys = BrokerMetadataModel.MessagesPerMinDataPoints;
            var ys2 = BrokerMetadataModel.MessagesPerFiveMinDataPoints;
            var ys3 = BrokerMetadataModel.MessagesPerFifteenMinDataPoints;
            MessagesPerMinWpfPlot.Plot.Style(ScottPlot.Style.Light1);
            MessagesPerMinWpfPlot.Plot.XAxis2.Line(false);
            MessagesPerMinWpfPlot.Plot.YAxis2.Line(false);
            MessagesPerMinWpfPlot.Plot.XAxis.Grid(false);
            MessagesPerMinWpfPlot.Plot.AddScatter(xs, ys, null, 1, 5, MarkerShape.filledCircle,LineStyle.Solid,  "Messages Pre Min");
            MessagesPerMinWpfPlot.Plot.AddScatter(xs, ys2, null, 1, 5, MarkerShape.filledCircle,LineStyle.Solid,  "Messages Pre Five Min");
            MessagesPerMinWpfPlot.Plot.AddScatter(xs, ys3, null, 1, 5, MarkerShape.filledCircle,LineStyle.Solid,  "Messages Pre Fifteen Min");
            MessagesPerMinWpfPlot.Plot.Legend(true, Alignment.UpperLeft);
            CommonPlotConfig(MessagesPerMinWpfPlot);
            MessagesPerMinWpfPlot.Plot.XAxis.TickLabelFormat("HH:mm:ss", true);
            RefreshPlot();
        }
        
        /// <summary>
        /// Same steps, with the request-handler idle-percent series.
        /// </summary>
        private void PlotRequestHandlerIdle()
        {
            RequestHandlerIdleWpfPlot.Plot.Clear();
            var xs = BrokerMetadataModel.Times;
            var ys = BrokerMetadataModel.RequestHandlerAvgIdlePercentDataPoints;
            RequestHandlerIdleWpfPlot.Plot.Style(ScottPlot.Style.Light1);
            RequestHandlerIdleWpfPlot.Plot.XAxis2.Line(false);
            RequestHandlerIdleWpfPlot.Plot.YAxis2.Line(false);
            RequestHandlerIdleWpfPlot.Plot.XAxis.Grid(false);
            RequestHandlerIdleWpfPlot.Plot.AddScatter(xs, ys, null, 1, 5, MarkerShape.filledCircle,LineStyle.Solid,  "RequestHandler Avg Idle Percent");
            RequestHandlerIdleWpfPlot.Plot.Legend(true, Alignment.UpperLeft);
            CommonPlotConfig(RequestHandlerIdleWpfPlot);
            RequestHandlerIdleWpfPlot.Plot.XAxis.TickLabelFormat("HH:mm:ss", true);
            RefreshPlot();
        }

        /// <summary>
        /// Opens a help page whose address is built from App.Host.
        /// </summary>
        private void Jolokia_OnClick(object sender, RoutedEventArgs e)
        {
            OpenUrlExtension.OpenUrl(App.Host + "/doc/ka/jolokia");
        }
        
        private void Jmx_OnClick(object sender, RoutedEventArgs e)
        {
            OpenUrlExtension.OpenUrl(App.Host + "/doc/ka/jmx");
        }
        

        /// <summary>
        /// Sampling starts for any SelectedIndex. For values other than 0, 1 or 2 the timer is
        /// stopped, so samples still arrive but the axes are not re-fitted automatically.
        /// </summary>
        private void SamplingButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (BrokerMetadataModel != null)
            {
                if (BrokerMetadataModel.SelectedIndex is 0 or 1 or 2)
                {
                    _timer.Start();
                }
                else
                {
                    _timer.Stop();
                }
                BrokerMetadataModel.StartSampling();
            }
        }
        
        /// <summary>
        /// Only sampling stops. The timer keeps ticking and keeps re-fitting the axes to the frozen
        /// data.
        /// </summary>
        private void StopSamplingButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (BrokerMetadataModel != null)
            {
                BrokerMetadataModel.StopSampling();
            }
        }

        /// <summary>
        /// Opens the settings editor. The editor binds to the view model, not directly to the
        /// model.
        /// </summary>
        private void ConfigButton_OnClick(object sender, RoutedEventArgs e)
        {
            BrokerMetadataModel.AddBrokerMetricsVisible = true;
        }

        /// <summary>
        /// Stops the timer and releases it, so Circle fires no more. Sampling on the model is left
        /// as it is.
        /// </summary>
        public void Close()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes the editor, then copies every edited setting except Host back to the model.
            BrokerMetadataModel.AddBrokerMetricsVisible = false;
            BrokerMetadataModel.TypeIndex = _viewModel.TypeIndex;
            BrokerMetadataModel.JmxPort = _viewModel.JmxPort;
            BrokerMetadataModel.AuthenticateIndex = _viewModel.AuthenticateIndex;
            BrokerMetadataModel.JmxUsername = _viewModel.JmxUsername;
            BrokerMetadataModel.JmxPassword = _viewModel.JmxPassword;
            BrokerMetadataModel.JolokiaPort = _viewModel.JolokiaPort;
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes the editor without applying anything. The edited values stay in the view
            // model until the next model assignment overwrites them.
            BrokerMetadataModel.AddBrokerMetricsVisible = false;
        }
    }
}
