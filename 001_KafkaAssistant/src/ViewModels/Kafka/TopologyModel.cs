/*
 * Holds one Kafka topology entry for data binding: each setter stores its value and raises
 * PropertyChanged with the property name, so a bound view refreshes that field. Two flags,
 * IsSelected and IsShow, sit beside the application id, topology text and image bytes.
 */
using System;
using System.ComponentModel;

namespace KafkaAssistant.ViewModels.Kafka
{
    public class TopologyModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A null name, the default, tells listeners that every property may have changed.
        /// </summary>
        private void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            // The event fires on every assignment, even when the value is unchanged.
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// Starts true, unlike IsSelected.
        /// </summary>
        private bool _isShow = true;
        public bool IsShow
        {
            get { return _isShow; }
            set { _isShow = value; OnPropertyChanged("IsShow"); }
        }

        private string _applicationId = string.Empty;
        public string ApplicationId
        {
            get => _applicationId;
            set
            {
                _applicationId = value;
                OnPropertyChanged("ApplicationId");
            }
        }

        private string _topology = string.Empty;
        public string Topology
        {
            get => _topology;
            set
            {
                _topology = value;
                OnPropertyChanged("Topology");
            }
        }

        /// <summary>
        /// Starts as a zero-length array, so readers see no bytes rather than null until an image
        /// is assigned.
        /// </summary>
        private byte[] _topologyImage = Array.Empty<byte>();
        public byte[] TopologyImage
        {
            get => _topologyImage;
            set
            {
                _topologyImage = value;
                OnPropertyChanged("TopologyImage");
            }
        }
    }
}
