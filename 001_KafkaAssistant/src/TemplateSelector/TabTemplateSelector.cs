/*
 * Picks the tab content template from the view model's runtime type, testing server, home and
 * Kafka Connect view models in that order.
 */
using System.Windows;
using System.Windows.Controls;
using KafkaAssistant.ViewModels;

namespace KafkaAssistant.TemplateSelector
{
    public class TabTemplateSelector : DataTemplateSelector
    {
        public DataTemplate HomeTabDataTemplate { get; set; }
        
        public DataTemplate ServerTabDataTemplate { get; set; }
        
        public DataTemplate KafkaConnectDataTemplate { get; set; }
        
        public DataTemplate UnknownDataTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ServerTabViewModel)
            {
                return ServerTabDataTemplate;
            }

            if (item is HomeTabViewModel)
            {
                return HomeTabDataTemplate;
            }

            if (item is KafkaConnectViewModel)
            {
                return KafkaConnectDataTemplate;
            }

            // Reached for null or for any type not matched above; if UnknownDataTemplate was never
            // set, this returns null.
            return UnknownDataTemplate;
        }
    }
}
