/*
 * Code-behind for the main window. It restores and saves the window bounds through the application
 * settings, registers AvalonEdit syntax highlightings in the background after load, and turns
 * list, search box and button events into calls on the view model of the selected tab. The shared
 * state is the MainViewModel from the XAML DataContext: handlers read its SelectedIndex and
 * TabViewModels to find the active tab, then type-test it as a server tab, a Kafka Connect tab or
 * the home tab. Most searches keep a full cache list beside the bound list and refill the bound
 * list from it, and several selection handlers fetch details only while an item's cached details
 * are empty. On close the bounds are stored, the settings saved and every tab closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using KafkaAssistant.Utils;
using KafkaAssistant.ViewModels;
using KafkaAssistant.ViewModels.Kafka;
using KafkaAssistant.ViewModels.Kafka.Connect;
using log4net;
using Microsoft.Win32;

namespace KafkaAssistant.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Shared logger for this window; it records failures in restoring the window size and in
        /// loading connector details.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MainWindow));

        /// <summary>
        /// Assigned from the DataContext in the constructor; the handlers below dereference it with
        /// the null-forgiving operator.
        /// </summary>
        private readonly MainViewModel? _mainViewModel;

        public MainWindow()
        {
            // The work is wrapped in Task.Run, so parsing the highlighting files and the trial
            // check run on a thread-pool thread instead of blocking the UI thread while the window
            // appears.
            Loaded += (sender, args) =>
            {
                Task.Run(() =>
                {
                    InitHighlighting();
                    // Null-conditional because the lambda captures the field before it is
                    // assigned; Loaded fires only after the constructor has finished, so by then
                    // it holds the view model.
                    _mainViewModel?.TimeAndFreeTrial();
                });
            };
            InitializeComponent();
            // DataContext is the MainViewModel declared in the XAML, so the bindings and this
            // field share one instance.
            _mainViewModel = (MainViewModel)DataContext;
            // Runs after InitializeComponent so the saved bounds override the size set in XAML,
            // and before the window is shown so the restored position applies from the start.
            RestoreWindowSize();
        }

        /// <summary>
        /// The command parameter must be the ToggleButton itself; its checked state becomes Topmost
        /// of the application's main window, and a null (indeterminate) state counts as unchecked.
        /// </summary>
        private void PinCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is ToggleButton button && Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Topmost = button.IsChecked is true;
            }
        }

        /// <summary>
        /// Registers four named definitions in order; if a resource is missing, SetHighlighting
        /// throws and the definitions after it are not registered. The exception ends up in the
        /// unawaited task started on Loaded rather than on the UI thread.
        /// </summary>
        private void InitHighlighting()
        {
            SetHighlighting("PlainHighlighting", "Assets/SyntaxHighlighting/PlainHighlighting.xshd");
            SetHighlighting("Lua", "Assets/SyntaxHighlighting/Lua.xshd");
            SetHighlighting("Yml", "Assets/SyntaxHighlighting/Yml.xshd");
            SetHighlighting("Topology", "Assets/SyntaxHighlighting/Topology.xshd");
        }

        /// <summary>
        /// Parses an XSHD file from an application resource given by a relative path and registers
        /// the result with AvalonEdit's global HighlightingManager, where editors can look it up by
        /// the given name.
        /// </summary>
        private void SetHighlighting(string syntaxHighlighting, string file)
        {
            IHighlightingDefinition highlightingDefinition;
            var resourceStream = Application.GetResourceStream(new Uri(file, UriKind.Relative));
            // A null stream is treated as a missing resource and turned into an
            // InvalidOperationException.
            if (resourceStream != null)
            {
                // The using blocks dispose the reader and the resource stream as soon as the
                // definition has been parsed.
                using (Stream s = resourceStream.Stream)
                using (XmlReader reader = new XmlTextReader(s))
                {
                    highlightingDefinition = HighlightingLoader.Load(reader, HighlightingManager.Instance);
                }
            }
            else
            {
                throw new InvalidOperationException("Could not find embedded resource");
            }

            // Registers the definition under the given name together with the listed file
            // extension.
            HighlightingManager.Instance.RegisterHighlighting(syntaxHighlighting,new []{".cool"}, highlightingDefinition);
        }

        /// <summary>
        /// Applies the bounds that OnClosing stored. A saved rectangle with zero width or height
        /// gives a centred 1240 by 740 window instead.
        /// </summary>
        private void RestoreWindowSize()
        {
            try
            {
                var rect = Properties.Settings.Default.WindowPosition;
                if (rect.Width == 0 || rect.Height == 0)
                {
                    Width = 1240;
                    Height = 740;
                    WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                else
                {
                    Top = rect.Top;
                    Left = rect.Left;
                    // Width and Height are only set when SizeToContent is Manual, because
                    // assigning them would otherwise replace the automatic sizing chosen in XAML.
                    if (SizeToContent == SizeToContent.Manual)
                    {
                        Width = rect.Width;
                        Height = rect.Height;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while reading or applying the saved bounds is logged and falls back
                // to the same centred default size.
                Logger.Error(e);
                Width = 1240;
                Height = 740;
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // RestoreBounds is stored rather than the current bounds, so a maximised or minimised
            // window keeps its normal size and position for the next start.
            Properties.Settings.Default.WindowPosition = RestoreBounds;
            // The script engine is a static member of ServerTabViewModel, so this single disposal
            // covers all server tabs.
            ServerTabViewModel.V8ScriptEngine?.Dispose();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // OnClosing runs before OnClosed, so the bounds stored there are included in this
            // save.
            Properties.Settings.Default.Save();
            foreach (var tabViewModel in _mainViewModel!.TabViewModels)
            {
                tabViewModel.Close();
            }
        }

        /// <summary>
        /// Enter with text keeps the cached brokers whose "host:port" contains it, e.g. "9092"
        /// matches a broker at broker-a:9092. Enter on empty text restores every cached broker.
        /// Escape only clears the box and leaves the current filtered list as it is.
        /// </summary>
        private void BrokerSearchBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is CustomControls.InputTextBox input && _mainViewModel!.SelectedIndex >= 0)
            {
                if (_mainViewModel.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    if (e.Key == Key.Return)
                    {
                        var text = input.Text;
                        if (string.IsNullOrEmpty(text))
                        {
                            viewModel.BrokerMetadataModels.Clear();
                            foreach (var brokerMetadataModel in viewModel.BrokerMetadataModelsCache)
                            {
                                viewModel.BrokerMetadataModels.Add(brokerMetadataModel);
                            }
                        }
                        else
                        {
                            // Both the search text and the host are lowercased, so the match
                            // ignores case.
                            text = text.ToLower();
                            viewModel.BrokerMetadataModels.Clear();
                            // Matches are gathered first and then added to the bound list, which
                            // was already cleared; the cache itself is never changed, so each
                            // search starts from the full set.
                            List<BrokerMetadataModel> temp = new List<BrokerMetadataModel>();
                            foreach (BrokerMetadataModel brokerMetadataModel in viewModel.BrokerMetadataModelsCache)
                            {
                                if ($"{brokerMetadataModel.Host}:{brokerMetadataModel.Port}".ToLower().Contains(text))
                                {
                                    temp.Add(brokerMetadataModel);
                                }
                            }

                            foreach (var brokerMetadataModel in temp)
                            {
                                viewModel.BrokerMetadataModels.Add(brokerMetadataModel);
                            }

                        }
                    }
                    else if (e.Key == Key.Escape)
                    {
                        input.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// A broker's configuration is fetched only when its configuration cache is empty, so
        /// selecting the same broker again reuses the earlier result.
        /// </summary>
        private void BrokerListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is checked against both ends of the tab list before it is used as an
            // index.
            if (sender is ListBox listBox && _mainViewModel!.SelectedIndex >= 0 && _mainViewModel.SelectedIndex < _mainViewModel.TabViewModels.Count)
            {
                if (_mainViewModel.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    if (listBox.SelectedItem is BrokerMetadataModel brokerMetadataModel)
                    {
                        if (brokerMetadataModel.ConfigEntryResultModelsCache.Count == 0)
                        {
                            viewModel.FlushBrokerConfig(brokerMetadataModel, string.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ctrl+C copies a text form of the selected item: "host:port" for a broker, the topic name
        /// for a topic, the group name for a consumer group. Any other item type copies nothing.
        /// </summary>
        private void ListBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if(sender is ListBox listBox)
            {
                // Either Control key counts; the key event itself only carries the pressed key.
                var isCtrlDown = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
                if (e.Key == Key.C && isCtrlDown)
                {
                    var objectKey = listBox.SelectedItem;
                    if(objectKey is BrokerMetadataModel brokerMetadataModel)
                    {
                        Clipboard.SetDataObject($"{brokerMetadataModel.Host}:{brokerMetadataModel.Port}");
                    }
                    else if (objectKey is TopicMetadataModel topicMetadataModel)
                    {
                        Clipboard.SetDataObject(topicMetadataModel.Topic);
                    }
                    else if (objectKey is GroupInfoModel groupInfoModel)
                    {
                        Clipboard.SetDataObject(groupInfoModel.Group);
                    }
                }
            }
        }

        private void TopicListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox listBox && _mainViewModel!.SelectedIndex >= 0 && _mainViewModel.SelectedIndex < _mainViewModel.TabViewModels.Count)
            {
                if (_mainViewModel.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    if (listBox.SelectedItem is TopicMetadataModel topicMetadataModel)
                    {
                        // Topic configuration and partitions are refreshed together, but only the
                        // configuration cache is tested, so partitions are reloaded only while
                        // that cache is empty.
                        if (topicMetadataModel.ConfigEntryResultModelsCache.Count == 0)
                        {
                            viewModel.RefreshTopicConfig(topicMetadataModel.Topic, string.Empty);
                            viewModel.RefreshTopicPartition(topicMetadataModel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as the broker search, matched against the topic name only; e.g. "orders"
        /// matches "Orders-v2" once both are lowercased.
        /// </summary>
        private void TopicSearchBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is CustomControls.InputTextBox input && _mainViewModel!.SelectedIndex >= 0)
            {
                if (_mainViewModel.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    if (e.Key == Key.Return)
                    {
                        var text = input.Text;
                        if (string.IsNullOrEmpty(text))
                        {
                            viewModel.TopicMetadataModels.Clear();
                            foreach (var topicMetadataModel in viewModel.TopicMetadataModelsCache)
                            {
                                viewModel.TopicMetadataModels.Add(topicMetadataModel);
                            }
                        }
                        else
                        {
                            text = text.ToLower();
                            viewModel.TopicMetadataModels.Clear();
                            List<TopicMetadataModel> temp = new List<TopicMetadataModel>();
                            foreach (TopicMetadataModel topicMetadataModel in viewModel.TopicMetadataModelsCache)
                            {
                                if (topicMetadataModel.Topic.ToLower().Contains(text))
                                {
                                    temp.Add(topicMetadataModel);
                                }
                            }

                            foreach (TopicMetadataModel topicMetadataModel in temp)
                            {
                                viewModel.TopicMetadataModels.Add(topicMetadataModel);
                            }

                        }
                    }
                    else if (e.Key == Key.Escape)
                    {
                        input.Clear();
                    }
                }
            }
        }

        private void NotificationPopupCloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Goes through the view model's NotificationPopupOpen so that the bound state and the
            // popup agree; nothing happens if the popup is already closed.
            if (NotificationPopup.IsOpen) _mainViewModel!.NotificationPopupOpen = false;
        }

        /// <summary>
        /// Same pattern as the topic search, matched against the consumer group name.
        /// </summary>
        private void GroupSearchBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is CustomControls.InputTextBox input && _mainViewModel!.SelectedIndex >= 0)
            {
                if (_mainViewModel.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    if (e.Key == Key.Return)
                    {
                        var text = input.Text;
                        if (string.IsNullOrEmpty(text))
                        {
                            viewModel.GroupInfoModels.Clear();
                            foreach (var groupInfoModel in viewModel.GroupInfoModelsCache)
                            {
                                viewModel.GroupInfoModels.Add(groupInfoModel);
                            }
                        }
                        else
                        {
                            text = text.ToLower();
                            viewModel.GroupInfoModels.Clear();
                            List<GroupInfoModel> temp = new List<GroupInfoModel>();
                            foreach (var groupInfoModel in viewModel.GroupInfoModelsCache)
                            {
                                if (groupInfoModel.Group.ToLower().Contains(text))
                                {
                                    temp.Add(groupInfoModel);
                                }
                            }

                            foreach (var groupInfoModel in temp)
                            {
                                viewModel.GroupInfoModels.Add(groupInfoModel);
                            }

                        }
                    }
                    else if (e.Key == Key.Escape)
                    {
                        input.Clear();
                    }
                }
            }
        }

        private void GroupListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox listBox && _mainViewModel!.SelectedIndex >= 0 && _mainViewModel.SelectedIndex < _mainViewModel.TabViewModels.Count)
            {
                if (_mainViewModel.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    if (listBox.SelectedItem is GroupInfoModel groupInfoModel)
                    {
                        // Offsets are requested only while the group's offset list is empty, so a
                        // group whose list stays empty after loading is queried again on every
                        // selection.
                        if (groupInfoModel.GroupTopicPartitionOffsetModels.Count == 0)
                        {
                            viewModel.ListConsumerGroupOffsets(groupInfoModel.Group);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enter on empty text restores all cached stream apps and Escape only clears the box.
        /// Enter with text filters on two levels: first the application id, then each client id.
        /// The filtered list holds new copies, so the IsExpanded values set here do not change the
        /// cached models.
        /// </summary>
        private void StreamSearchBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is CustomControls.InputTextBox input && _mainViewModel!.SelectedIndex >= 0)
            {
                if (_mainViewModel.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    if (e.Key == Key.Return)
                    {
                        var text = input.Text;
                        if (string.IsNullOrEmpty(text))
                        {
                            viewModel.StreamAppModels.Clear();
                            foreach (var streamAppModel in viewModel.StreamAppModelsCache)
                            {
                                viewModel.StreamAppModels.Add(streamAppModel);
                            }
                        }
                        else
                        {
                            // Example: search "eu" with a cached app "payments" whose clients are
                            // "payments-eu-1" and "payments-us-1": the app id does not match, so
                            // the result is an expanded copy holding only payments-eu-1.
                            text = text.ToLower();
                            var temp = new List<StreamAppModel>();
                            foreach (var streamAppModel in viewModel.StreamAppModelsCache)
                            {
                                if (streamAppModel.StreamAppId.ToLower().Contains(text))
                                {
                                    // The app id matched, so the copy keeps all its clients, each
                                    // collapsed.
                                    var newStreamAppModel = new StreamAppModel()
                                    {
                                       AuthIndex = streamAppModel.AuthIndex,
                                       Host = streamAppModel.Host,
                                       Password = streamAppModel.Password,
                                       Port = streamAppModel.Port,
                                       Username = streamAppModel.Username
                                    };
                                    foreach (var streamMetricsModel in streamAppModel.StreamMetricsModels)
                                    {
                                        newStreamAppModel.StreamMetricsModels.Add(new StreamMetricsModel()
                                        {
                                            AliveStreamThreads = streamMetricsModel.AliveStreamThreads,
                                            ApplicationId = streamMetricsModel.ApplicationId,
                                            ClientId = streamMetricsModel.ClientId,
                                            CommitId = streamMetricsModel.CommitId,
                                            FailedStreamThreads = streamMetricsModel.FailedStreamThreads,
                                            IsExpanded = false,
                                            Topology = streamMetricsModel.Topology,
                                            TopologyImage = streamMetricsModel.TopologyImage,
                                            Version = streamMetricsModel.Version
                                        });
                                    }
                                    temp.Add(newStreamAppModel);
                                }
                                else
                                {
                                    // The app id did not match, so the copy is expanded and keeps
                                    // only the clients whose id contains the text.
                                    var newStreamAppModel = new StreamAppModel()
                                    {
                                        AuthIndex = streamAppModel.AuthIndex,
                                        Host = streamAppModel.Host,
                                        Password = streamAppModel.Password,
                                        Port = streamAppModel.Port,
                                        Username = streamAppModel.Username,
                                        IsExpanded = true,
                                    };
                                    foreach (var streamMetricsModel in streamAppModel.StreamMetricsModels)
                                    {
                                        if (streamMetricsModel.ClientId.ToLower().Contains(text))
                                        {
                                            newStreamAppModel.StreamMetricsModels.Add(new StreamMetricsModel()
                                            {
                                                AliveStreamThreads = streamMetricsModel.AliveStreamThreads,
                                                ApplicationId = streamMetricsModel.ApplicationId,
                                                ClientId = streamMetricsModel.ClientId,
                                                CommitId = streamMetricsModel.CommitId,
                                                FailedStreamThreads = streamMetricsModel.FailedStreamThreads,
                                                IsExpanded = false,
                                                Topology = streamMetricsModel.Topology,
                                                TopologyImage = streamMetricsModel.TopologyImage,
                                                Version = streamMetricsModel.Version
                                            });
                                        }
                                    }

                                    // An app with no matching client is left out of the results
                                    // entirely.
                                    if (newStreamAppModel.StreamMetricsModels.Count > 0)
                                    {
                                        temp.Add(newStreamAppModel);
                                    }
                                }

                            }

                            // The bound list is cleared only after the complete filtered set has
                            // been built.
                            viewModel.StreamAppModels.Clear();
                            foreach (var streamAppModel in temp)
                            {
                                viewModel.StreamAppModels.Add(streamAppModel);
                            }

                        }
                    }
                    else if (e.Key == Key.Escape)
                    {
                        input.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only while the home tab is selected; a saved server is connected to either as a
        /// Kafka cluster or as Kafka Connect, chosen by IsKafkaConnect.
        /// </summary>
        private void FavoriteListBox_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListBox listBox)
            {
                if (listBox.SelectedItem is ServerModel serverModel)
                {
                    if (_mainViewModel != null && _mainViewModel.SelectedIndex >= 0 && _mainViewModel.SelectedIndex < _mainViewModel.TabViewModels.Count)
                    {
                        if (_mainViewModel.TabViewModels[_mainViewModel.SelectedIndex] is HomeTabViewModel viewModel)
                        {
                            if (!serverModel.IsKafkaConnect)
                            {
                                viewModel.ConnectToServer(serverModel);
                            }
                            else
                            {
                                // The Kafka Connect connection is started without awaiting, so
                                // this handler returns at once.
                                viewModel.ConnectToKafkaConnectAsync(serverModel);
                            }
                        }
                    }
                }
            }
        }

        private void SettingButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog is owned by and centred on the main window; ShowDialog blocks until it is
            // closed.
            var settingWindow = new SettingDialog()
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow,
                ShowActivated = true,
                ShowInTaskbar = false,
                Topmost = false
            };
            settingWindow.ShowDialog();

        }

        private void PopUpButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The button's Tag must hold the Popup to open; an already open popup is not closed
            // here.
            if (sender is ButtonBase button && button.Tag is Popup popup)
            {
                if (!popup.IsOpen)
                {
                    popup.IsOpen = true;
                }
            }
        }

        private void FreeTrial_OnClick(object sender, RoutedEventArgs e)
        {
            _mainViewModel!.NotificationPopupOpen = false;
            // The purchase page address is built from App.Host and handed to
            // OpenUrlExtension.OpenUrl after the notification is closed.
            OpenUrlExtension.OpenUrl(App.Host + "/ka/buy");
        }

        private async void FlushAclsButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                if (_mainViewModel!.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    // A TextBox in the button's Tag is cleared before the ACLs are reloaded, so no
                    // old search text stays beside the reloaded full list.
                    if (button.Tag is TextBox tag)
                    {
                        tag.Clear();
                    }
                    await viewModel.FlushAclsAsync();
                }
            }
        }

        /// <summary>
        /// Selection changes from child controls bubble up here; testing e.OriginalSource for a
        /// TabControl ignores changes raised by list boxes and other selectors.
        /// </summary>
        private async void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(e.OriginalSource is TabControl tabControl)
            {
                if (_mainViewModel!.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    // The ACL list is loaded the first time the inner tab at index 3 is selected
                    // while the list is still empty.
                    if (tabControl.SelectedIndex == 3 && viewModel.AclModels.Count == 0)
                    {
                        await viewModel.FlushAclsAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Escape, or Enter with blank text, clears the box and restores every cached ACL. Enter
        /// with text keeps the entries whose joined key contains it, ignoring case.
        /// </summary>
        private void SearchAclBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                if (_mainViewModel!.TabViewModels[_mainViewModel.SelectedIndex] is ServerTabViewModel viewModel)
                {
                    if (e.Key == Key.Return || e.Key == Key.Escape)
                    {
                        bool isClear = false;
                        if (e.Key == Key.Return)
                        {
                            if (string.IsNullOrWhiteSpace(textBox.Text))
                            {
                                isClear = true;
                            }
                        }
                        else if (e.Key == Key.Escape)
                        {
                            isClear = true;
                        }
                        if (isClear)
                        {
                            textBox.Clear();
                            viewModel.AclModels.Clear();
                            foreach (var item in viewModel.AclModelsCache)
                            {
                                viewModel.AclModels.Add(item);
                            }
                            return;
                        }

                        var search = textBox.Text;
                        if (!string.IsNullOrEmpty(search))
                        {
                            viewModel.AclModels.Clear();
                            foreach (var item in viewModel.AclModelsCache)
                            {
                                // Seven fields are joined with "|", so one search can hit any
                                // field, and a search containing "|" can match across two
                                // neighbouring fields.
                                var key = $"{item.ResourceType}|{item.ResourceName}|{item.ResourcePatternType}|{item.Principal}|{item.Host}|{item.AclOperation}|{item.PermissionType}";
                                if (key.ToLower().Contains(search.ToLower()))
                                {
                                    viewModel.AclModels.Add(item);
                                }
                            }
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Enter with empty text returns without touching the list, so the previous filter stays;
        /// only Escape clears the box and restores every cached connector. Matching is on the
        /// connector name, ignoring case.
        /// </summary>
        private void ConnectorSearchBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is CustomControls.InputTextBox input && _mainViewModel!.SelectedIndex >= 0)
            {
                if (_mainViewModel.TabViewModels[_mainViewModel.SelectedIndex] is KafkaConnectViewModel viewModel)
                {
                    if (e.Key == Key.Return)
                    {
                        var text = input.Text;
                        if (string.IsNullOrEmpty(text))
                        {
                            return;
                        }
                        viewModel.KafkaConnectorViewModels.Clear();
                        text = text.ToLower();
                        foreach (var vm in viewModel.KafkaConnectorViewModelsCache)
                        {
                            if (vm.Name.ToLower().Contains(text))
                            {
                                viewModel.KafkaConnectorViewModels.Add(vm);
                            }
                        }

                    }
                    else if (e.Key == Key.Escape)
                    {
                        input.Clear();
                        viewModel.KafkaConnectorViewModels.Clear();
                        foreach (var vm in viewModel.KafkaConnectorViewModelsCache)
                        {
                            viewModel.KafkaConnectorViewModels.Add(vm);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first newly selected item is used. Its topics and configs are each loaded only
        /// while the matching collection is empty.
        /// </summary>
        private async void KafkaConnectorListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox && e.AddedItems.Count > 0)
            {
                var viewModel = e.AddedItems[0];
                if (viewModel is KafkaConnectorViewModel kafkaConnectorViewModel)
                {
                    // Marked handled before the first await, while the event is still routed, so
                    // the selection change does not bubble to Selector_OnSelectionChanged.
                    e.Handled = true;
                    try
                    {
                        if (kafkaConnectorViewModel.Topics.Count == 0)
                        {
                            // If loading topics throws, the catch below logs it and shows a
                            // warning box, and the config step is skipped for this selection.
                            await kafkaConnectorViewModel.UpdateTopicsAsync();
                        }

                        if (kafkaConnectorViewModel.Configs.Count == 0)
                        {
                            await kafkaConnectorViewModel.UpdateConfigsAsync();
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(exception);
                        XMessageBox.Show(exception.Message, this, false, null, "warning");
                    }
                }
            }
        }
    }
}
