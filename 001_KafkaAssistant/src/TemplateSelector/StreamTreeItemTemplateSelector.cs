/*
 * Chooses the template for a node in the streams tree: StreamAppModel items get the app template,
 * and every other item, including null, gets the metrics template.
 */
using System.Windows;
using System.Windows.Controls;
using KafkaAssistant.ViewModels.Kafka;

namespace KafkaAssistant.TemplateSelector
{
    public class StreamTreeItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StreamAppModelTemplate { get; set; }
        
        public DataTemplate StreamMetricsModelTemplate { get; set; }
        
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is StreamAppModel)
            {
                return StreamAppModelTemplate;
            }

            return StreamMetricsModelTemplate;
        }
    }
}
