/*
 * Shows a confirmation dialog with a subtitle and a message, and records in Ok whether the user
 * left it with the OK button (true) or with the close or cancel button (false). Callers read Ok
 * after the window has closed.
 */
using System.Windows;
using System.Windows.Controls;

namespace KafkaAssistant.Views
{
    /// <summary>
    /// SecondConfirmationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SecondConfirmationWindow : Window
    {
        /// <summary>
        /// Starts false and is set just before each button closes the window.
        /// </summary>
        public bool Ok { get; set; }

        public SecondConfirmationWindow(string subTitle, string msg)
        {
            InitializeComponent();

            SubTitleTextBlock.Text = subTitle ?? string.Empty;
            MessageTextBlock.Text = msg ?? string.Empty;
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Ok = false;
            Close();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            Ok = true;
            Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Ok = false;
            Close();
        }
    }
}
