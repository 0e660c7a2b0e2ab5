using System;
using System.Windows;

namespace KafkaAssistant.Views
{
    /// <summary>
    /// The program's message box: a caption and icon by kind ("warning" or "notification"),
    /// owned by the given window.
    /// </summary>
    public static class XMessageBox
    {
        /// <summary>
        /// Shows the message, with a Cancel button when showCancel is set, and runs onOk when OK is
        /// chosen. Returns whether OK was chosen.
        /// </summary>
        public static bool Show(string message, Window owner, bool showCancel, Action onOk, string kind)
        {
            var caption = kind == "warning" ? "Warning" : "Notification";
            var icon = kind == "warning" ? MessageBoxImage.Warning : MessageBoxImage.Information;
            var buttons = showCancel ? MessageBoxButton.OKCancel : MessageBoxButton.OK;
            var result = owner != null
                ? MessageBox.Show(owner, message, caption, buttons, icon)
                : MessageBox.Show(message, caption, buttons, icon);
            if (result != MessageBoxResult.OK)
            {
                return false;
            }

            onOk?.Invoke();
            return true;
        }
    }
}
