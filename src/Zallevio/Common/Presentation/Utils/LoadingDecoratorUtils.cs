/*
 * Provides an attached LoadingChild property for DevExpress LoadingDecorator. On each change it
 * clears the decorator's LoadingChild at once, then assigns the new element later through the
 * current thread's dispatcher at Render priority.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Core;

namespace Zallevio.Common.Presentation.Utils
{
    public class LoadingDecoratorUtils
    {
        public static readonly DependencyProperty LoadingChildProperty = DependencyProperty.RegisterAttached(
            "LoadingChild", typeof(FrameworkElement), typeof(LoadingDecoratorUtils), 
            new PropertyMetadata(default(FrameworkElement), (d, e) =>
                {
                    LoadingDecorator loadingDecorator = d as LoadingDecorator;
                    loadingDecorator.LoadingChild = null;
                    // The new child is set in a separate dispatcher callback, after the null
                    // assignment above has already taken effect.
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() =>
                        {
                            loadingDecorator.LoadingChild = (FrameworkElement) e.NewValue;
                        }), DispatcherPriority.Render);
                }));

        public static FrameworkElement GetLoadingChild(DependencyObject obj)
        {
            return (FrameworkElement)obj.GetValue(LoadingChildProperty);
        }

        public static void SetLoadingChild(DependencyObject obj, FrameworkElement value)
        {
            obj.SetValue(LoadingChildProperty, value);
        }
    }
}
