using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace KafkaAssistant.ViewModels
{
    /// <summary>
    /// Change notification for bindings: SetField stores a new value and raises PropertyChanged,
    /// and does nothing when the value is equal to the current one.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
