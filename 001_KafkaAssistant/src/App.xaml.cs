using System.Globalization;
using System.Security.Policy;
using System.Windows;
using KafkaAssistant.Utils;
using KafkaAssistant.ViewModels;
using log4net;
using log4net.Config;

namespace KafkaAssistant
{
    public partial class App
    {
        /// <summary>
        /// The product's web site, for activation, update checks, buying and documentation. It
        /// points at this machine; with nothing serving there, activation reports that it failed
        /// and so does the update check.
        /// </summary>
        public static readonly string Host = "http://localhost";

        /// <summary>
        /// Whether this build came from an app store; it did not.
        /// </summary>
        public static readonly bool AppStore = false;

        public static readonly string VersionNumber = typeof(App).Assembly.GetName().Version?.ToString() ?? "1.0.0.0";

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
        }

        /// <summary>
        /// Builds the hidden main window first so it is Application.MainWindow, then shows the
        /// startup window, which is the only visible window at launch.
        /// </summary>
        public App()
        {
            // The stored language picks the texts of Properties.Resources; a change in the settings
            // dialog takes effect at the next start.
            CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(KafkaAssistant.Properties.Settings.Default.Language);
            InitLogToProgramDir();
            // The log directory property must be set before the configuration is read, so the file
            // appender resolves its path under the program's log folder.
            XmlConfigurator.Configure();
            var mainWindow = new Views.MainWindow();
            MainWindow = mainWindow;
            mainWindow.ShowActivated = false;
            mainWindow.Hide();
            var window = new StartupWindow
            {
            };
            window.Show();
        }

        private static void InitLogToProgramDir()
        {
            //log directory: ./log/ka/
            GlobalContext.Properties["LogFileName"] = PathExtension.LogDirectory + "/ka/";
            log4net.GlobalContext.Properties["LogFileName"] = PathExtension.LogDirectory + "/ka/";
        }
    }
}
