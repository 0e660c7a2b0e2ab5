/*
 * Samples one Kafka broker's metrics through MetricsService on a System.Timers.Timer and feeds
 * them to LiveCharts line series and to bound text properties, raising PropertyChanged for each
 * change. The constructor builds four series collections over ChartValues of time-stamped points.
 * On each sample, Circle appends one point per series, trims each list to DotCount and slides the
 * shared two-minute X window. InitTimer must wire the timer before its ticks reach Circle. Start
 * takes one sample at once and then starts the timer, Stop and Close halt it, and Frequency
 * changes the interval through TimerInterval.
 */
using KafkaAssistant.Utils;
using KafkaAssistant.ViewModels.Kafka;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;

namespace KafkaAssistant.ViewModels
{
    /* Chart https://lvcharts.net */

    public class DashboardModel: INotifyPropertyChanged
    {
        /// <summary>
        /// No SynchronizingObject is set, so Elapsed is raised on a thread-pool thread.
        /// Timer-driven samples, and the property changes they raise, therefore run off the
        /// caller's thread.
        /// </summary>
        private readonly Timer _timer = new Timer();
        /// <summary>
        /// Used only by Circle, which holds it for the whole sample, including the trimming loops.
        /// </summary>
        private readonly object _circleLock = new object();
        /// <summary>
        /// Milliseconds between samples. It starts equal to _middle, matching the "Middle" default
        /// of _frequency, and a value of zero or less means the timer is held stopped.
        /// </summary>
        private int _timerInterval = 4000;

        public bool IsRunning = false;
        /// <summary>
        /// Maximum points kept per series. At Middle (4000 ms), 130 points cover 130 × 4 = 520 s,
        /// at High 260 s and at Low 1040 s. The X window set by SetAxisLimits shows only the last
        /// 120 s, about 30 points at Middle.
        /// </summary>
        private int DotCount = 130;

        /// <summary>
        /// Choices offered for Frequency; a string changes the interval only if it matches a case
        /// in the Frequency setter.
        /// </summary>
        public List<string> Frequencies { get; set; } = new List<string> { "Low", "Middle", "High", "Stop" };

        private string _frequency = "Middle";
        private double _axisMax;
        private double _axisMin;

        /// <summary>
        /// Timer intervals in milliseconds chosen by Frequency: High samples every 2 s, Middle
        /// every 4 s and Low every 8 s.
        /// </summary>
        private const int _high = 2000;
        private const int _middle = 4000;
        private const int _low = 8000;

        private ServerModel _serverModel;

        private string _osName;
        private string _osArch;

        private string _byteIn;
        private string _byteOut;
        private string _messageIn;

        private string _requestHandlerAvgIdlePercentString;

        private int _partitionCount;
        private int _leaderCount;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public DashboardModel(ServerModel serverModel)
        {
            _serverModel = serverModel;

            // The X axis is measured in DateTime ticks because the mappers use TimeStamp.Ticks as
            // X. Unit and step are therefore tick counts for 7 s, which is 70,000,000 ticks.
            AxisUnit = TimeSpan.FromSeconds(7).Ticks;
            AxisStep = TimeSpan.FromSeconds(7).Ticks;

            // Turns an X value back into a DateTime from its ticks and shows only minutes and
            // seconds; a point taken at 10:05:42 shows as "05:42".
            DateTimeFormatter = value => new DateTime((long)value).ToString("mm:ss");
            CountFormatter = value => $"{(int)value}";
            DoubleFormatter = value => $"{value:F2}";

            PartitionCountDataPoints = new ChartValues<DataPoint<int>>();
            LeaderCountDataPoints = new ChartValues<DataPoint<int>>();
            OfflinePartitionCountDataPoints = new ChartValues<DataPoint<int>>();

            // The mapper lets the ChartValues hold DataPoint objects directly, with X as the
            // timestamp in ticks and Y as the value. Adding a point in Circle is then all that is
            // needed to extend a line.
            PartitionAndOffline = new SeriesCollection(Mappers.Xy<DataPoint<int>>().X(dp => dp.TimeStamp.Ticks).Y(dp => dp.Value))
            {
                new LineSeries
                {
                    Title = "PartitionCount",
                    StrokeThickness = 1,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 7,
                    LineSmoothness = 0.3,
                    Values = PartitionCountDataPoints,
                },

                new LineSeries
                {
                    Title = "LeaderCount",
                    StrokeThickness = 1,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 7,
                    LineSmoothness = 0.3,
                    Values = LeaderCountDataPoints,
                },

                new LineSeries
                {
                    Title = "OfflinePartitionCount",
                    StrokeThickness = 1,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 7,
                    LineSmoothness = 0.3,
                    Values = OfflinePartitionCountDataPoints,
                },
            };

            // ----------------------------

            BytesInPerMinDataPoints = new ChartValues<DataPoint<double>>();
            BytesOutPerMinDataPoints = new ChartValues<DataPoint<double>>();

            ByteInOutPerMin = new SeriesCollection(Mappers.Xy<DataPoint<double>>().X(dp => dp.TimeStamp.Ticks).Y(dp => dp.Value))
            {
                new LineSeries
                {
                    Title = "BytesInPerMin",
                    StrokeThickness = 1,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 7,
                    LineSmoothness = 0.3,
                    Values = BytesInPerMinDataPoints,
                },

                new LineSeries
                {
                    Title = "BytesOutPerMin",
                    StrokeThickness = 1,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 7,
                    LineSmoothness = 0.3,
                    Values = BytesOutPerMinDataPoints,
                },
            };

            // ----------------------------

            MessagesPerMinDataPoints = new ChartValues<DataPoint<double>>();
            MessagesPerFiveMinDataPoints = new ChartValues<DataPoint<double>>();
            MessagesPerFifteenMinDataPoints = new ChartValues<DataPoint<double>>();

            MessagesPerMin = new SeriesCollection(Mappers.Xy<DataPoint<double>>().X(dp => dp.TimeStamp.Ticks).Y(dp => dp.Value))
            {
                new LineSeries
                {
                    Title = "MessagesPerMin",
                    StrokeThickness = 1,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 7,
                    LineSmoothness = 0.3,
                    Values = MessagesPerMinDataPoints,
                },

                new LineSeries
                {
                    Title = "MessagesPreFiveMin",
                    StrokeThickness = 1,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 7,
                    LineSmoothness = 0.3,
                    Values = MessagesPerFiveMinDataPoints,
                },

                new LineSeries
                {
                    Title = "MessagesPreFifteenMin",
                    StrokeThickness = 1,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 7,
                    LineSmoothness = 0.3,
                    Values = MessagesPerFifteenMinDataPoints,
                },
            };

            // ----------------------------

            RequestHandlerAvgIdlePercentDataPoints = new ChartValues<DataPoint<double>>();

            RequestHandlerAvgIdlePercent = new SeriesCollection(Mappers.Xy<DataPoint<double>>().X(dp => dp.TimeStamp.Ticks).Y(dp => dp.Value))
            {
                new LineSeries
                {
                    Title = "RequestHandlerAvgIdlePercent",
                    StrokeThickness = 1,
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 7,
                    LineSmoothness = 0.3,
                    Values = RequestHandlerAvgIdlePercentDataPoints,
                },
            };

            // Sets the visible window before any sample exists, so the axes have limits while the
            // series are still empty.
            SetAxisLimits(DateTime.Now);
        }

        public double AxisUnit { get; set; }
        public double AxisStep { get; set; }

        public Func<double, string> DateTimeFormatter { get; set; }
        public Func<double, string> CountFormatter { get; set; }
        public Func<double, string> DoubleFormatter { get; set; }

        /// <summary>
        /// Changes the interval and the timer state together. System.Timers.Timer does not accept
        /// an Interval of zero or less, so such a value stops the timer instead of being assigned.
        /// A positive value is assigned and, when the previous value was zero or less, the timer is
        /// started too; for example "Stop" (-1) followed by "High" sets Interval to 2000 and calls
        /// Start.
        /// </summary>
        public int TimerInterval
        {
            get => _timerInterval;
            set
            {
                if (value <= 0)
                {
                    _timer.Stop();
                    _timerInterval = value;
                }
                else
                {
                    _timer.Interval = value;
                    if (_timerInterval <= 0)
                    {
                        _timer.Start();
                    }
                }
                // Stored last so that the check above still compares against the previous
                // interval.
                _timerInterval = value;
            }
        }

        public double AxisMax
        {
            get => _axisMax;
            set
            {
                _axisMax = value;
                OnPropertyChanged("AxisMax");
            }
        }

        public double AxisMin
        {
            get => _axisMin;
            set
            {
                _axisMin = value;
                OnPropertyChanged("AxisMin");
            }
        }

        /// <summary>
        /// Leaves the timer configured but stopped: Enabled starts it and the final Stop halts it
        /// again. Circle is attached to Elapsed only here, so ticks reach Circle only once this has
        /// run. TimerInterval must be positive at that moment, since Interval cannot take zero or
        /// less.
        /// </summary>
        public void InitTimer()
        {
            _timer.Enabled = true;
            _timer.Interval = TimerInterval;
            _timer.Elapsed += Circle;
            _timer.Stop();
        }

        /// <summary>
        /// Takes one sample at once on the caller's thread, so the charts fill without waiting a
        /// full interval. If a timer sample holds the lock at that moment, this immediate sample is
        /// skipped.
        /// </summary>
        public void Start()
        {
            Circle(null, null);
            // The "Stop" frequency keeps the timer off.
            if (TimerInterval > 0)
            {
                _timer.Start();
            }

            IsRunning = true;
        }

        public void Stop()
        {
            _timer.Stop();

            IsRunning = false;
        }

        /// <summary>
        /// Stops and disposes the timer, then empties every point list and every series collection,
        /// so the charts lose all their data and this model's sampling ends.
        /// </summary>
        public void Close()
        {
            Stop();

            _timer.Dispose();

            PartitionCountDataPoints.Clear();
            LeaderCountDataPoints.Clear();
            OfflinePartitionCountDataPoints.Clear();

            BytesInPerMinDataPoints.Clear();
            BytesOutPerMinDataPoints.Clear();

            MessagesPerMinDataPoints.Clear();
            MessagesPerFiveMinDataPoints.Clear();
            MessagesPerFifteenMinDataPoints.Clear();

            RequestHandlerAvgIdlePercentDataPoints.Clear();

            PartitionAndOffline.Clear();
            ByteInOutPerMin.Clear();
            MessagesPerMin.Clear();
            RequestHandlerAvgIdlePercent.Clear();
        }

        private int _prevReceived = -1;
        private int _prevSent = -1;

        private void Circle(object source, ElapsedEventArgs e)
        {
            // A tick that fires while another sample still runs is skipped, so only one sample at
            // a time adds to and trims the collections.
            if (!System.Threading.Monitor.TryEnter(_circleLock))
            {
                return;
            }
            try
            {
                // Without a checked Jolokia endpoint there is nothing to sample, so the timer is
                // stopped and IsRunning is cleared.
                if (!_serverModel.JolokiaChecked)
                {
                    Stop();
                    return;
                }

                // Every point of this sample shares one timestamp, so all series line up on the
                // same X value and the axis window ends exactly at the newest points.
                var now = DateTime.Now;

                // The last argument is true only while OsName is still empty. The OS name and
                // architecture are copied below only in that case, so once a sample yields a name
                // they are not read again.
                var brokerModel = MetricsService.Dashboard(_serverModel.Host, _serverModel.JolokiaPort, string.IsNullOrEmpty(OsName));

                if (string.IsNullOrEmpty(OsName))
                {
                    OsName = brokerModel.OperatingSystemModel.Name;
                    OsArch = brokerModel.OperatingSystemModel.Arch;
                }

                PartitionCount = brokerModel.PartitionCount;
                LeaderCount = brokerModel.LeaderCount;

                PartitionCountDataPoints.Add(new DataPoint<int> { Value = brokerModel.PartitionCount, TimeStamp = now });
                LeaderCountDataPoints.Add(new DataPoint<int> { Value = brokerModel.LeaderCount, TimeStamp = now });
                OfflinePartitionCountDataPoints.Add(new DataPoint<int> { Value = brokerModel.OfflinePartitionsCount, TimeStamp = now });

                // Each list is trimmed from the front so that it keeps the newest DotCount points.
                // Since one point is added per sample, each loop normally removes at most one.
                while (PartitionCountDataPoints.Count > DotCount)
                {
                    PartitionCountDataPoints.RemoveAt(0);
                }

                while (LeaderCountDataPoints.Count > DotCount)
                {
                    LeaderCountDataPoints.RemoveAt(0);
                }

                while (OfflinePartitionCountDataPoints.Count > DotCount)
                {
                    OfflinePartitionCountDataPoints.RemoveAt(0);
                }

                // The text fields show Count formatted by Common.SizeString, while the chart plots
                // OneMinuteRate.
                ByteIn = Common.SizeString(brokerModel.BytesInPerSecModel.Count);
                ByteOut = Common.SizeString(brokerModel.BytesOutPerSecModel.Count);

                BytesInPerMinDataPoints.Add(new DataPoint<double> { Value = brokerModel.BytesInPerSecModel.OneMinuteRate, TimeStamp = now });
                BytesOutPerMinDataPoints.Add(new DataPoint<double> { Value = brokerModel.BytesOutPerSecModel.OneMinuteRate, TimeStamp = now });

                while (BytesInPerMinDataPoints.Count > DotCount)
                {
                    BytesInPerMinDataPoints.RemoveAt(0);
                }

                while (BytesOutPerMinDataPoints.Count > DotCount)
                {
                    BytesOutPerMinDataPoints.RemoveAt(0);
                }

                // Messages follow the same split: the text comes from Count via
                // Common.CountString, and the three lines come from the one-, five- and
                // fifteen-minute rates.
                MessageIn = Common.CountString(brokerModel.MessagesInPerSecModel.Count);

                MessagesPerMinDataPoints.Add(new DataPoint<double> { Value = brokerModel.MessagesInPerSecModel.OneMinuteRate, TimeStamp = now });
                MessagesPerFiveMinDataPoints.Add(new DataPoint<double> { Value = brokerModel.MessagesInPerSecModel.FiveMinuteRate, TimeStamp = now });
                MessagesPerFifteenMinDataPoints.Add(new DataPoint<double> { Value = brokerModel.MessagesInPerSecModel.FifteenMinuteRate, TimeStamp = now });

                while (MessagesPerMinDataPoints.Count > DotCount)
                {
                    MessagesPerMinDataPoints.RemoveAt(0);
                }

                while (MessagesPerFiveMinDataPoints.Count > DotCount)
                {
                    MessagesPerFiveMinDataPoints.RemoveAt(0);
                }

                while (MessagesPerFifteenMinDataPoints.Count > DotCount)
                {
                    MessagesPerFifteenMinDataPoints.RemoveAt(0);
                }

                // Formatted with four decimals in the current culture; for example, 0.912345
                // becomes "0.9123".
                RequestHandlerAvgIdlePercentString = brokerModel.RequestHandlerAvgIdlePercent.ToString("F4");
                RequestHandlerAvgIdlePercentDataPoints.Add(new DataPoint<double> { Value = brokerModel.RequestHandlerAvgIdlePercent, TimeStamp = now });

                while (RequestHandlerAvgIdlePercentDataPoints.Count > DotCount)
                {
                    RequestHandlerAvgIdlePercentDataPoints.RemoveAt(0);
                }

                // Slides the X window after the points are added, so the newest sample sits at the
                // right edge.
                SetAxisLimits(now);
            }
            finally
            {
                // Released in finally so that an exception from MetricsService or the chart lists
                // does not leave the lock held, which would make every later tick skip.
                System.Threading.Monitor.Exit(_circleLock);
            }
        }

        /// <summary>
        /// Shows the last 120 s ending at now. AxisMax is now in ticks and AxisMin is 1,200,000,000
        /// ticks (120 × 10,000,000) earlier.
        /// </summary>
        private void SetAxisLimits(DateTime now)
        {
            AxisMax = now.Ticks;
            AxisMin = now.Ticks - TimeSpan.FromSeconds(120).Ticks;
        }

        public string Frequency
        {
            get => _frequency;
            set
            {
                _frequency = value;
                // Any other string is stored and announced but leaves the interval unchanged.
                // "Stop" passes -1, which the TimerInterval setter turns into a stopped timer.
                switch (value)
                {
                    case "Low":
                        TimerInterval = _low;
                        break;
                    case "Middle":
                        TimerInterval = _middle;
                        break;
                    case "High":
                        TimerInterval = _high;
                        break;
                    case "Stop":
                        TimerInterval = -1;
                        break;
                }
                OnPropertyChanged("Frequency");
            }
        }

        public string OsName
        {
            get => _osName;
            set
            {
                _osName = value;
                OnPropertyChanged("OsName");
            }
        }

        public string OsArch
        {
            get => _osArch;
            set
            {
                _osArch = value;
                OnPropertyChanged("OsArch");
            }
        }

        public string ByteIn
        {
            get => _byteIn;
            set
            {
                _byteIn = value;
                OnPropertyChanged("ByteIn");
            }
        }

        public string ByteOut
        {
            get => _byteOut;
            set
            {
                _byteOut = value;
                OnPropertyChanged("ByteOut");
            }
        }

        public string MessageIn
        {
            get => _messageIn;
            set
            {
                _messageIn = value;
                OnPropertyChanged("MessageIn");
            }
        }

        public string RequestHandlerAvgIdlePercentString
        {
            get => _requestHandlerAvgIdlePercentString;
            set
            {
                _requestHandlerAvgIdlePercentString = value;
                OnPropertyChanged("RequestHandlerAvgIdlePercentString");
            }
        }

        public int PartitionCount
        {
            get => _partitionCount;
            set
            {
                _partitionCount = value;
                OnPropertyChanged("PartitionCount");
            }
        }

        public int LeaderCount
        {
            get => _leaderCount;
            set
            {
                _leaderCount = value;
                OnPropertyChanged("LeaderCount");
            }
        }

        public SeriesCollection PartitionAndOffline { get; set; }

        public ChartValues<DataPoint<int>> PartitionCountDataPoints { get; set; }
        public ChartValues<DataPoint<int>> LeaderCountDataPoints { get; set; }
        public ChartValues<DataPoint<int>> OfflinePartitionCountDataPoints { get; set; }

        public SeriesCollection ByteInOutPerMin { get; set; }

        public ChartValues<DataPoint<double>> BytesInPerMinDataPoints { get; set; }
        public ChartValues<DataPoint<double>> BytesOutPerMinDataPoints { get; set; }

        public SeriesCollection MessagesPerMin { get; set; }
        public ChartValues<DataPoint<double>> MessagesPerMinDataPoints { get; set; }
        public ChartValues<DataPoint<double>> MessagesPerFiveMinDataPoints { get; set; }
        public ChartValues<DataPoint<double>> MessagesPerFifteenMinDataPoints { get; set; }

        public SeriesCollection RequestHandlerAvgIdlePercent { get; set; }
        public ChartValues<DataPoint<double>> RequestHandlerAvgIdlePercentDataPoints { get; set; }

        /// <summary>
        /// One sample value together with the time it was taken; the series mappers use
        /// TimeStamp.Ticks as X and Value as Y.
        /// </summary>
        public class DataPoint<T>
        {
            public T Value { get; set; }
            public DateTime TimeStamp { get; set; }
        }

    }
}
