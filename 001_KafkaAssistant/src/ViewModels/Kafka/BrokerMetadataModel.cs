/*
 * Keeps one broker's connection settings and samples its metrics on a timer, holding the last 1800
 * samples of each metric in fixed-length arrays. StartSampling sets the timer interval from
 * SelectedIndex and starts the timer. Each Elapsed tick runs Circle. Circle rebuilds the JMX or
 * Jolokia HTTP client when the settings have changed, reads a BrokerModel from that client and
 * shifts every array one slot left so the new value lands at the end. A failed tick logs the error
 * and stops sampling. Dispose takes the same lock as Circle, so it never tears down the clients
 * while a tick is using them.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace KafkaAssistant.ViewModels.Kafka
{
    /// <summary>
    /// 1个笛卡尔积的点数为1800个，每
    /// </summary>
    public class BrokerMetadataModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Used only by Circle's catch block to log the exception that stopped sampling.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(BrokerMetadataModel));
        /// <summary>
        /// 一个笛卡尔积的点数为
        /// </summary>
        public const int DotCount = 1800;
        /// <summary>
        /// Both collections are created once and exposed get-only, so callers change their contents
        /// but never replace them.
        /// </summary>
        public List<ConfigEntryResultModel> ConfigEntryResultModelsCache { get; } = new List<ConfigEntryResultModel>();
        public ObservableCollection<ConfigEntryResultModel> ConfigEntryResultModels { get; } =
            new ObservableCollection<ConfigEntryResultModel>();

        /// <summary>
        /// 构造函数把时间搞定，差点因为是在这里为float而弄出一个bug()
        /// </summary>
        public BrokerMetadataModel()
        {
            // Field initializers have run before this body, so both ports are still empty strings
            // here and the flag is set to true; nothing in this class updates it when the ports
            // change later.
            if (string.IsNullOrEmpty(JmxPort) && string.IsNullOrEmpty(JolokiaPort))
            {
                AddBrokerMetricsVisible = true;
            }
            else
            {
                AddBrokerMetricsVisible = false;
            }

            // The timer starts disabled. Sampling begins only through StartSampling, which picks
            // the interval from SelectedIndex.
            _timer = new System.Timers.Timer()
            {
                Interval = BrokerMetadataModel.Middle,
                Enabled = false
            };
            // Elapsed is raised on a thread-pool thread, so a slow tick can overlap the next one;
            // Circle guards against that with _circleLock.
            _timer.Elapsed += Circle;
            DateTime now = DateTime.Now;
            // OADate values are in days, so this is 200000 ms = 200 s ≈ 200 / 86400 ≈ 0.0023148
            // days, computed once and fixed for the object's life.
            TimeWindow = now.ToOADate() - now.AddMilliseconds(-200000).ToOADate();
            // Prefills Times so the chart's time axis is populated before any sample exists:
            // Times[1799] = now, Times[1798] = now − 4 s, and Times[0] = now − 1799 × 4000 ms =
            // now − 7196 s, just under two hours back.
            for (int i = DotCount - 1; i >= 0; i--)
            {
                Times[i] = now.AddMilliseconds(-1 * BrokerMetadataModel.Middle * (DotCount - 1 - i)).ToOADate();
            }
        }

        /// <summary>
        /// broker ID
        /// </summary>
        public int BrokerId { get => _brokerId; set => SetField(ref _brokerId, value); }

        /// <summary>
        /// IP
        /// </summary>
        public string Host
        {
            get => _host;
            set => SetField(ref _host, value);
        }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port
        {
            get => _port;
            set => SetField(ref _port, value);
        }

        /// <summary>
        /// 是否隐藏默认值
        /// </summary>
        public bool HideDefaultBrokerConfigIsChecked
        {
            get => _hideDefaultBrokerConfigIsChecked;
            set => SetField(ref _hideDefaultBrokerConfigIsChecked, value);
        }

        /// <summary>
        /// Jolokia Agent的端口号，例如 8778
        /// </summary>
        public string JolokiaPort
        {
            get => _jolokiaPort;
            set => SetField(ref _jolokiaPort, value);
        }

        /// <summary>
        /// 采集监控信息的类型，下拉cbb选择。默认值为0，表示通过JMX方式采集
        /// </summary>
        public int TypeIndex
        {
            // Circle builds the JMX client only when this is 0 and the Jolokia HTTP client only
            // when it is 1. It is also part of the settings string that ConfigChanged compares.
            get => _typeIndex;
            set => SetField(ref _typeIndex, value);
        }

        /// <summary>
        /// Jmx端口。单个Jmx Client通常需要1个端口。当Jmx Server和Jmx Client位于同一台机器上，且开启Jmx认证时，
        /// Jmx Client 会额外使用1个随机端口。当Jmx Server和Jmx Client不在同一台机器上，
        /// 假设Jmx Server端口是9999，客户端的IP为192.168.1.11，开启Jmx认证时，
        /// Jmx Client则需要绑定2个端口9999和0（0表示任意未使用的端口），
        /// 这个时候，如果Jmx Server的IP是192.168.1.11，由于存在IP和端口均一样的冲突现象，
        /// Jmx Server 会创建失败（Has another jvm already started an rmi server?）
        /// 解决办法是：将Jmx Client和Jmx Server部署在不同的机器上，
        /// 也就是说192.168.1.11（Jmx客户端）和192.168.1.223（Jmx端口）不能相同，本人亲测。
        /// </summary>
        public string JmxPort
        {
            // Circle reads this with int.TryParse, so a non-numeric value creates no JMX client.
            // When it is empty and JolokiaPort is empty too, Circle stops sampling.
            get => _jmxPort;
            set => SetField(ref _jmxPort, value);
        }

        /// <summary>
        /// Jmx用户名
        /// </summary>
        public string JmxUsername
        {
            get => _jmxUsername;
            set => SetField(ref _jmxUsername, value);
        }

        /// <summary>
        /// Jmx密码
        /// </summary>
        public string JmxPassword
        {
            get => _jmxPassword;
            set => SetField(ref _jmxPassword, value);
        }

        /// <summary>
        /// 身份认证模式的下拉值索引，0为不需要身份认证，1为开启身份认证
        /// </summary>
        public int AuthenticateIndex
        {
            // Circle passes null credentials when this is 0 and JmxUsername/JmxPassword for any
            // other value.
            get => _authenticateIndex;
            set => SetField(ref _authenticateIndex, value);
        }

        private bool _addBrokerMetricsVisible;

        /// <summary>
        /// 是否显示加入jmx监控菜单
        /// </summary>
        public bool AddBrokerMetricsVisible
        {
            get => _addBrokerMetricsVisible;
            set => SetField(ref _addBrokerMetricsVisible, value);
        }

        /// <summary>
        /// Intervals are in milliseconds, and High is the shortest. Over 1800 points, High covers 1
        /// h, Middle covers 2 h and Low covers 4 h.
        /// </summary>
        public const int High = 2000;
        public const int Middle = 4000;
        public const int Low = 8000;

        /// <summary>
        /// Readonly and created in the constructor; Dispose stops it, unsubscribes Circle and
        /// disposes it.
        /// </summary>
        private readonly System.Timers.Timer _timer;
        /// <summary>
        /// Shared by Circle (TryEnter) and Dispose (lock), so disposal waits for a running tick.
        /// </summary>
        private readonly object _circleLock = new object();
        /// <summary>
        /// Created lazily by Circle and reused across ticks; both are disposed and set to null when
        /// ConfigChanged reports new settings.
        /// </summary>
        private MetricsServiceHttp _metricsServiceHttp;
        private MetricsServiceJmx _metricsServiceJmx;

        public void StartSampling()
        {
            // Mapping: 0 → Low (8000 ms), 1 → Middle (4000 ms), 2 → High (2000 ms). Any other
            // value, including the initial 3, stops the timer instead.
            switch (SelectedIndex)
            {
                case 0:
                    _timer.Interval = BrokerMetadataModel.Low;
                    _timer.Start();
                    break;
                case 1:
                    _timer.Interval = BrokerMetadataModel.Middle;
                    _timer.Start();
                    break;
                case 2:
                    _timer.Interval = BrokerMetadataModel.High;
                    _timer.Start();
                    break;
                default:
                    _timer.Stop();
                    break;
            }
        }

        /// <summary>
        /// Resetting SelectedIndex to 3 keeps the selector showing "not sampling" and makes a later
        /// StartSampling stop the timer unless the index is changed first.
        /// </summary>
        public void StopSampling()
        {
            // StopSampling takes no lock, so Circle can call it while it already holds
            // _circleLock.
            SelectedIndex = 3;
            _timer.Stop();
        }

        /// <summary>
        /// Starts at 3, so StartSampling stops rather than starts the timer until the index is set
        /// to 0, 1 or 2.
        /// </summary>
        private int _selectedIndex = 3;
        /// <summary>
        /// 默认为不采集
        /// </summary>
        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetField(ref _selectedIndex, value);
        }

        /// <summary>
        /// Last settings string seen by ConfigChanged; empty only before its first call.
        /// </summary>
        private string _hash = string.Empty;

        /// <summary>
        /// Joins the six settings into one string and compares it with the previous one. Example:
        /// TypeIndex 0, JmxPort "9999", AuthenticateIndex 0 and the other three empty give
        /// "099990". Changing AuthenticateIndex to 1 gives "099991", so the method returns true
        /// once and stores the new string.
        /// </summary>
        private bool ConfigChanged()
        {
            var str = $"{TypeIndex}{JmxPort}{AuthenticateIndex}{JmxUsername}{JmxPassword}{JolokiaPort}";
            // TypeIndex always adds at least one digit, so str is never empty and this branch runs
            // only on the first call. That call records the baseline and reports no change.
            if (string.IsNullOrEmpty(_hash) == true)
            {
                _hash = str;
                return false;
            }
            if (_hash.Equals(str) == false)
            {
                _hash = str;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Runs one sampling tick on the timer's thread.
        /// </summary>
        private void Circle(object source, System.Timers.ElapsedEventArgs e)
        {
            // A tick that fires while the previous one still runs is skipped, so only one sample
            // at a time creates clients and shifts the arrays.
            if (!System.Threading.Monitor.TryEnter(_circleLock))
            {
                return;
            }
            try
            {
                // With no port to connect to there is nothing to sample. The finally block still
                // releases the lock after this return.
                if (string.IsNullOrEmpty(JmxPort) && string.IsNullOrEmpty(JolokiaPort))
                {
                    StopSampling();
                    return;
                }

                // Disposing and clearing both clients makes the blocks below rebuild whichever one
                // TypeIndex selects, using the new settings.
                if(ConfigChanged() == true)
                {
                    _metricsServiceJmx?.Dispose();
                    _metricsServiceJmx = null;

                    _metricsServiceHttp?.Dispose();
                    _metricsServiceHttp = null;
                }

                if (TypeIndex == 0 && _metricsServiceJmx == null)
                {
                    // If parsing fails, _metricsServiceJmx stays null and the read below falls
                    // through to the HTTP client. If that is null too, the call throws and the
                    // catch stops sampling.
                    if (int.TryParse(JmxPort, out int port))
                    {
                        //身份认证
                        if (AuthenticateIndex == 0)
                        {
                            _metricsServiceJmx = new MetricsServiceJmx(Host, port,null,null);
                        }
                        else
                        {
                            _metricsServiceJmx = new MetricsServiceJmx(Host, port, JmxUsername, JmxPassword);
                        }
                    }
                }
                if (TypeIndex == 1 && _metricsServiceHttp == null)
                {
                    _metricsServiceHttp = new MetricsServiceHttp(Host, JolokiaPort);
                }

                // The timestamp is taken before the Dashboard call, so Times records when the
                // sample started.
                var currentTime = DateTime.Now;
                BrokerModel brokerModel;
                if (_metricsServiceJmx != null)
                {
                    brokerModel = _metricsServiceJmx.Dashboard(false);
                }
                else
                {
                    brokerModel = _metricsServiceHttp.Dashboard(false);
                }

                this.BrokerModel = brokerModel;
                // Array.Copy handles overlapping source and destination within one array, so this
                // drops element 0 and moves 1..1799 down to 0..1798; the newest time then goes
                // into slot 1799. The array stays oldest-first and always holds 1800 entries.
                Array.Copy(Times, 1, Times, 0, Times.Length - 1);
                Times[Times.Length - 1] = currentTime.ToOADate();

                // Every data array is shifted in the same tick as Times, so index i in each array
                // belongs to the sample timestamped Times[i].
                Array.Copy(PartitionCountDataPoints, 1, PartitionCountDataPoints, 0, PartitionCountDataPoints.Length - 1);
                PartitionCountDataPoints[PartitionCountDataPoints.Length - 1] = brokerModel.PartitionCount;

                Array.Copy(LeaderCountDataPoints, 1, LeaderCountDataPoints, 0, LeaderCountDataPoints.Length - 1);
                LeaderCountDataPoints[LeaderCountDataPoints.Length - 1] = brokerModel.LeaderCount;

                Array.Copy(OfflinePartitionCountDataPoints, 1, OfflinePartitionCountDataPoints, 0, OfflinePartitionCountDataPoints.Length - 1);
                OfflinePartitionCountDataPoints[OfflinePartitionCountDataPoints.Length - 1] = brokerModel.OfflinePartitionsCount;

                Array.Copy(BytesInPerMinDataPoints, 1, BytesInPerMinDataPoints, 0, BytesInPerMinDataPoints.Length - 1);
                // Stores the one-minute rate; BrokerModel's constructor-created rate models keep
                // these reads from hitting null on a default BrokerModel.
                BytesInPerMinDataPoints[BytesInPerMinDataPoints.Length - 1] = brokerModel.BytesInPerSecModel.OneMinuteRate;

                Array.Copy(BytesOutPerMinDataPoints, 1, BytesOutPerMinDataPoints, 0, BytesOutPerMinDataPoints.Length - 1);
                BytesOutPerMinDataPoints[BytesOutPerMinDataPoints.Length - 1] = brokerModel.BytesOutPerSecModel.OneMinuteRate;

                Array.Copy(MessagesPerMinDataPoints, 1, MessagesPerMinDataPoints, 0, MessagesPerMinDataPoints.Length - 1);
                MessagesPerMinDataPoints[MessagesPerMinDataPoints.Length - 1] = brokerModel.MessagesInPerSecModel.OneMinuteRate;

                // The five- and fifteen-minute message rates get their own arrays, unlike the byte
                // rates, which keep only the one-minute value.
                Array.Copy(MessagesPerFiveMinDataPoints, 1, MessagesPerFiveMinDataPoints, 0, MessagesPerFiveMinDataPoints.Length - 1);
                MessagesPerFiveMinDataPoints[MessagesPerFiveMinDataPoints.Length - 1] = brokerModel.MessagesInPerSecModel.FiveMinuteRate;

                Array.Copy(MessagesPerFifteenMinDataPoints, 1, MessagesPerFifteenMinDataPoints, 0, MessagesPerFifteenMinDataPoints.Length - 1);
                MessagesPerFifteenMinDataPoints[MessagesPerFifteenMinDataPoints.Length - 1] = brokerModel.MessagesInPerSecModel.FifteenMinuteRate;

                Array.Copy(RequestHandlerAvgIdlePercentDataPoints, 1, RequestHandlerAvgIdlePercentDataPoints, 0, RequestHandlerAvgIdlePercentDataPoints.Length - 1);
                RequestHandlerAvgIdlePercentDataPoints[RequestHandlerAvgIdlePercentDataPoints.Length - 1] = brokerModel.RequestHandlerAvgIdlePercent;
            }
            catch (Exception ex)
            {
                // Any failure sets SelectedIndex to 3 and stops the timer, so a later
                // StartSampling does nothing until the index is set to 0–2 again.
                StopSampling();
                Logger.Error(ex);
            }
            finally
            {
                // Runs on every path out of the try, including the early return, so the next tick
                // can take the lock.
                System.Threading.Monitor.Exit(_circleLock);
            }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public BrokerModel BrokerModel
        {
            get => _brokerModel;
            set => SetField(ref _brokerModel, value);
        }

        /// <summary>
        /// Non-null from the start, so bindings have values to show before the first sample.
        /// </summary>
        private BrokerModel _brokerModel = new BrokerModel();
        /// <summary>
        /// The array reference is readonly but its contents are rewritten in place by Circle on
        /// every tick.
        /// </summary>
        public readonly double[] Times = new double[DotCount];

        /// <summary>
        /// 分区数
        /// </summary>
        public readonly double[] PartitionCountDataPoints = new double[DotCount];

        /// <summary>
        /// leader数
        /// </summary>
        public readonly double[] LeaderCountDataPoints = new double[DotCount];

        /// <summary>
        /// 离线分区数
        /// </summary>
        public readonly double[] OfflinePartitionCountDataPoints = new double[DotCount];

        /// <summary>
        /// 每分钟写入字节
        /// </summary>
        public readonly double[] BytesInPerMinDataPoints = new double[DotCount];

        /// <summary>
        /// 每分钟流出字节
        /// </summary>
        public readonly double[] BytesOutPerMinDataPoints = new double[DotCount];

        /// <summary>
        /// 每分钟消息数
        /// </summary>
        public readonly double[] MessagesPerMinDataPoints = new double[DotCount];

        /// <summary>
        /// 每5分钟消息数
        /// </summary>
        public readonly double[] MessagesPerFiveMinDataPoints = new double[DotCount];

        /// <summary>
        /// 每15分钟消息数
        /// </summary>
        public readonly double[] MessagesPerFifteenMinDataPoints = new double[DotCount];


        /// <summary>
        /// RequestHandlerAvgIdlePercent
        /// </summary>
        public readonly double[] RequestHandlerAvgIdlePercentDataPoints = new double[DotCount];


        private string _host = string.Empty;

        private int _brokerId;
        private int _port;
        private bool _hideDefaultBrokerConfigIsChecked;
        /// <summary>
        /// Port and credential fields start as empty strings, which the IsNullOrEmpty checks in the
        /// constructor and in Circle treat as "not set".
        /// </summary>
        private string _jolokiaPort = string.Empty;
        private int _typeIndex;
        private string _jmxPort = string.Empty;
        private string _jmxUsername = string.Empty;
        private string _jmxPassword = string.Empty;
        private int _authenticateIndex=0;

        /// <summary>
        /// Assigned once in the constructor and measured in OADate days.
        /// </summary>
        public readonly double TimeWindow;

        /// <summary>
        /// Exceptions during disposal are swallowed so that teardown never throws. A running tick is
        /// waited for, so it cannot create a client after the clients are disposed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                lock (_circleLock)
                {
                    // Stopping and unsubscribing before disposing the timer keeps the timer from
                    // starting new Circle calls. The clients are disposed but their fields are not
                    // cleared.
                    _timer.Stop();
                    _timer.Elapsed -= Circle;
                    _timer.Dispose();
                    _metricsServiceHttp?.Dispose();
                    _metricsServiceJmx?.Dispose();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
