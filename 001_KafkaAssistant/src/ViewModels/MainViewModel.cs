using System.Collections.ObjectModel;
using KafkaAssistant.Dto;
using KafkaAssistant.Utils;

namespace KafkaAssistant.ViewModels
{
    /// <summary>
    /// The main window: its tabs (the home tab first), the selected tab and the trial notice.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private int _selectedIndex;
        private bool _notificationPopupOpen;
        private bool _freeTrial;

        public MainViewModel()
        {
            TabViewModels.Add(new HomeTabViewModel(this));
        }

        public ObservableCollection<TabViewModelBase> TabViewModels { get; } = new ObservableCollection<TabViewModelBase>();

        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetField(ref _selectedIndex, value);
        }

        public bool NotificationPopupOpen
        {
            get => _notificationPopupOpen;
            set => SetField(ref _notificationPopupOpen, value);
        }

        /// <summary>
        /// Whether the last trial check found no activated user; the licence button shows only then.
        /// </summary>
        public bool FreeTrial
        {
            get => _freeTrial;
            set => SetField(ref _freeTrial, value);
        }

        /// <summary>
        /// The trial check: unless an activated user is stored whose token still passes the
        /// signature check, the notice offering to buy a licence is opened.
        /// </summary>
        public void TimeAndFreeTrial()
        {
            var user = User.GetUser();
            FreeTrial = user == null || Common.CheckJwtToken(user.token) == null;
            if (FreeTrial)
            {
                NotificationPopupOpen = true;
            }
        }

        /// <summary>
        /// Adds a tab and selects it.
        /// </summary>
        public void Open(TabViewModelBase tab)
        {
            TabViewModels.Add(tab);
            SelectedIndex = TabViewModels.Count - 1;
        }
    }

    /// <summary>
    /// One tab of the main window; Close releases what the tab holds open.
    /// </summary>
    public abstract class TabViewModelBase : ViewModelBase
    {
        public abstract string Header { get; }

        public virtual void Close()
        {
        }
    }
}
