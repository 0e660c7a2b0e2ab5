/*
 * Holds the editable broker connection settings behind the dashboard's settings editor.
 * DashboardPage fills these values from the assigned model and copies all of them except Host back
 * when OK is pressed. Every setter goes through the base class's SetField.
 */
using KafkaAssistant.ViewModels;

namespace KafkaAssistant.CustomControls.Pages
{
    public class DashboardPageViewModel : ViewModelBase
    {
        private string _host = string.Empty;
        /// <summary>
        /// Ports are kept as strings, with defaults that apply until a model is assigned.
        /// </summary>
        private string _jolokiaPort = "8778";
        private string _jmxPort = "1099";
        private string _jmxUsername = string.Empty;
        private string _jmxPassword = string.Empty;
        /// <summary>
        /// Both indices start at 0, so the first option is selected until a model supplies its own
        /// values.
        /// </summary>
        private int _typeIndex;
        private int _authenticateIndex ;
        
        public string Host
        {
            get => _host;
            set
            {
                SetField(ref _host, value);
            }
        }
        
        public int TypeIndex
        {
            get => _typeIndex;
            set
            {
                SetField(ref _typeIndex, value);
            }
        }
        

        public string JolokiaPort
        {
            get => _jolokiaPort;
            set
            {
                SetField(ref _jolokiaPort, value);
            }
        }
        
        public string JmxPort
        {
            get => _jmxPort;
            set
            {
                SetField(ref _jmxPort, value);
            }
        }

        public string JmxUsername
        {
            get => _jmxUsername;
            set
            {
                SetField(ref _jmxUsername, value);
            }
        }

        public string JmxPassword
        {
            get => _jmxPassword;
            set
            {
                SetField(ref _jmxPassword, value);
            }
        }
        
        public int AuthenticateIndex
        {
            get => _authenticateIndex;
            set
            {
                SetField(ref _authenticateIndex, value);
            }
        }
    }
}
