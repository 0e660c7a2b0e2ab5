using System.Windows.Controls;

namespace KafkaAssistant.CustomControls
{
    /// <summary>
    /// The search box of the lists: a TextBox whose Enter and Escape keys the window handles.
    /// </summary>
    public class InputTextBox : TextBox
    {
    }
}
