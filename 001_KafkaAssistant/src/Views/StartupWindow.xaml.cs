using System.Windows;

namespace KafkaAssistant
{
    /// <summary>
    /// The window shown at launch: once loaded it shows the hidden main window and closes itself.
    /// </summary>
    public partial class StartupWindow : Window
    {
        public StartupWindow()
        {
            InitializeComponent();
        }

        private void StartupWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            var mainWindow = Application.Current.MainWindow;
            if (mainWindow != null)
            {
                mainWindow.ShowActivated = true;
                mainWindow.Show();
                mainWindow.Activate();
            }

            Close();
        }
    }
}
