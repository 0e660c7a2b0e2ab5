/*
 * A bindable WPF settings model: each setter stores its value and then raises PropertyChanged with
 * that property's name, so bound controls refresh. Token is trimmed on the way in, and checking a
 * language flag writes that flag's culture code into the application's Settings.Language.
 */
using System.Windows;
using System.ComponentModel;

namespace KafkaAssistant.ViewModels
{
    public class SettingModel : INotifyPropertyChanged
    {
        private string _token;
        public string Token
        {
            get => _token;
            set
            {
                _token = value;
                // Null and empty are stored as given, since Trim would throw on null; "  abc "
                // becomes "abc", and "   " becomes "".
                if (!string.IsNullOrEmpty(_token))
                {
                    _token = _token.Trim();
                }
                // Raised on every assignment, even when the value is unchanged.
                OnPropertyChanged(nameof(Token));
            }
        }

        /// <summary>
        /// Starts Collapsed, so the bar stays hidden until something sets it to Visible.
        /// </summary>
        private Visibility _activateProgressBarVisibility = Visibility.Collapsed;
        public Visibility ActivateProgressBarVisibility
        {
            get => _activateProgressBarVisibility;
            set
            {
                _activateProgressBarVisibility = value;
                OnPropertyChanged(nameof(ActivateProgressBarVisibility));
            }
        }

        private string _email;
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        private bool _chineseIsChecked;
        public bool ChineseIsChecked
        {
            get => _chineseIsChecked;
            set
            {
                _chineseIsChecked = value;
                // Only a true value writes Language, so unchecking keeps the earlier code, and
                // this flag does not clear EnglishIsChecked.
                if (_chineseIsChecked)
                {
                    Properties.Settings.Default.Language = "zh-CN";
                }
                OnPropertyChanged(nameof(ChineseIsChecked));
            }
        }

        private bool _englishIsChecked;
        public bool EnglishIsChecked
        {
            get => _englishIsChecked;
            set
            {
                _englishIsChecked = value;
                if (_englishIsChecked)
                {
                    Properties.Settings.Default.Language = "en-US";
                }
                OnPropertyChanged(nameof(EnglishIsChecked));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName = null)
        {
            // With no subscribers the null-conditional skips the call.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
