/*
 * Registers an attached string property named "Topic" that any WPF DependencyObject can carry,
 * read and written through the static GetTopic/SetTopic pair that XAML attached-property syntax
 * requires.
 */
using System.Windows;

namespace Zallevio.Common.Presentation.Extensions
{
    public static class CHMHelper
    {
        /// <summary>
        /// The default is null, so GetTopic returns null for any element where Topic was never set.
        /// </summary>
        public static readonly DependencyProperty TopicProperty = DependencyProperty.RegisterAttached("Topic", typeof(string), typeof(CHMHelper), new PropertyMetadata(null));

        public static string GetTopic(DependencyObject obj)
        {
            return (string)obj.GetValue(TopicProperty);
        }

        public static void SetTopic(DependencyObject obj, string value)
        {
            obj.SetValue(TopicProperty, value);
        }
    }
}
