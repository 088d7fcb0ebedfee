/*
 * Adds an attached boolean property that makes a command source re-evaluate whether its command
 * can execute whenever its command property changes. Setting it to true on a FrameworkElement or
 * FrameworkContentElement that implements ICommandSource subscribes to that property's value
 * changes through the type's property descriptor and to the element's Unloaded event. Setting it
 * to false removes both subscriptions. On unload the subscriptions are dropped and a one-shot
 * Loaded handler is attached, which re-subscribes when the element loads again if the property is
 * still true. Each hook, unhook or reload ends with a requery of the current command.
 */
using System;
using System.ComponentModel;
using System.Waf.Applications;
using System.Windows;
using System.Windows.Input;

namespace Zallevio.Common.Presentation.Utils
{
    /// <summary>
    /// Contains attached properties for commands.
    /// </summary>
    public static class CommandParameterUtils
    {
        /// <summary>
        /// Identifies the IsCommandRequeriedOnChange attached dependency property.
        /// Setting this property to true will call CommandManager::InvalidateRequerySuggested as in a binding change.
        /// </summary>
        public static readonly DependencyProperty IsCommandRequeriedOnChangeProperty = DependencyProperty.RegisterAttached(
            "IsCommandRequeriedOnChange", typeof(bool), typeof(CommandParameterUtils),
            new UIPropertyMetadata(false, IsCommandRequeriedOnChangeChanged));
        /// <summary>
        /// Gets the value of the attached property <see cref="CommandParameterUtils.IsCommandRequeriedOnChangeProperty"/>.
        /// </summary>
        /// <param name="target">The UI element on which to read the attached property.</param>
        /// <returns>
        /// The value of the attached property
        /// <see cref="CommandParameterUtils.IsCommandRequeriedOnChangeProperty"/>.
        /// </returns>
        public static bool GetIsCommandRequeriedOnChange(DependencyObject target)
        {
            return (bool)target.GetValue(IsCommandRequeriedOnChangeProperty);
        }

        /// <summary>
        /// Sets the value of the attached property <see cref="CommandParameterUtils.IsCommandRequeriedOnChangeProperty"/>.
        /// </summary>
        /// <param name="target">The UI element on which to set the attached property.</param>
        /// <param name="value">The attached property value.</param>
        public static void SetIsCommandRequeriedOnChange(DependencyObject target, bool value)
        {
            target.SetValue(IsCommandRequeriedOnChangeProperty, value);
        }

        private static void IsCommandRequeriedOnChangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Elements that are not command sources keep the stored value, but nothing is
            // subscribed.
            if (!(d is ICommandSource))
            {
                return;
            }

            // Only these two element types are accepted, since the unload and reload handling
            // relies on their Loaded and Unloaded events.
            if (!(d is FrameworkElement || d is FrameworkContentElement))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                HookCommandParameterChange(d);
            }
            else
            {
                UnhookCommandParameterChange(d);
            }

            // The requery runs on both true and false, so the command's enabled state is refreshed
            // as soon as the property is toggled.
            CommandRequeryHandler(d, null);
        }

        private static PropertyDescriptor GetCommandPropertyDescriptor(object d)
        {
            // The lookup is by name on the runtime type, so the element's type must expose a
            // property named by AttachedCommandBehavior.CommandPropertyName.
            return TypeDescriptor.GetProperties(d.GetType())[AttachedCommandBehavior.CommandPropertyName];
        }

        private static void HookCommandParameterChange(object d)
        {
            // The subscription is tied to this instance, so unhooking must pass the same object to
            // remove the same static handler.
            GetCommandPropertyDescriptor(d).AddValueChanged(d, CommandRequeryHandler);
            CommandRequeryUnloadHook(d);
        }

        private static void UnhookCommandParameterChange(object d)
        {
            GetCommandPropertyDescriptor(d).RemoveValueChanged(d, CommandRequeryHandler);
            CommandRequeryUnloadUnhook(d);
        }

        private static void CommandRequeryUnloadHook(object d)
        {
            var feSender = d as FrameworkElement;
            if (feSender != null)
            {
                feSender.Unloaded += CommandRequeryHandlerUnload;
                return;
            }
            var fceSender = d as FrameworkContentElement;
            if (fceSender != null)
            {
                fceSender.Unloaded += CommandRequeryHandlerUnload;
            }
        }

        private static void CommandRequeryUnloadUnhook(object d)
        {
            var feSender = d as FrameworkElement;
            if (feSender != null)
            {
                feSender.Unloaded -= CommandRequeryHandlerUnload;
                return;
            }
            var fceSender = d as FrameworkContentElement;
            if (fceSender != null)
            {
                fceSender.Unloaded -= CommandRequeryHandlerUnload;
            }
        }

        private static void CommandRequeryHandlerUnload(object sender, RoutedEventArgs e)
        {
            // Unhooking here also removes this Unloaded handler, so while the element is unloaded
            // only the Loaded handler below stays attached.
            UnhookCommandParameterChange(sender);
            CommandRequeryLoadHook(sender, true);
        }

        private static void CommandRequeryHandlerLoad(object sender, RoutedEventArgs e)
        {
            // Removing the Loaded handler first makes it run once per unload and reload cycle.
            CommandRequeryLoadHook(sender, false);
            // The property may have been cleared while the element was unloaded; in that case no
            // subscription is restored.
            if (GetIsCommandRequeriedOnChange((DependencyObject)sender))
            {
                // Unhooking before hooking keeps the handlers from being attached twice if they
                // were somehow still present.
                UnhookCommandParameterChange(sender);
                HookCommandParameterChange(sender);
                CommandRequeryHandler(sender, null);
            }
        }

        private static void CommandRequeryLoadHook(object d, bool add)
        {
            var feSender = d as FrameworkElement;
            if (feSender != null)
            {
                // Always removing before the optional add leaves at most one Loaded subscription,
                // even if Unloaded fires several times.
                feSender.Loaded -= CommandRequeryHandlerLoad;
                if (add) feSender.Loaded += CommandRequeryHandlerLoad;
                return;
            }
            var fceSender = d as FrameworkContentElement;
            if (fceSender != null)
            {
                fceSender.Loaded -= CommandRequeryHandlerLoad;
                if (add) fceSender.Loaded += CommandRequeryHandlerLoad;
            }
        }

        /// <summary>
        /// The event arguments are not used, which is why other methods in this class pass null.
        /// </summary>
        private static void CommandRequeryHandler(object sender, EventArgs e)
        {
            var commandSource = sender as ICommandSource;
            if (commandSource == null)
            {
                return;
            }

            // Routed commands have no event of their own to raise, so the global CommandManager
            // requery is triggered instead.
            if (commandSource.Command is RoutedCommand)
            {
                CommandManager.InvalidateRequerySuggested();
            }

            // A command that is neither routed nor a DelegateCommand gets no notification from
            // this method.
            var command = commandSource.Command as DelegateCommand;
            if (command != null)
            {
                command.RaiseCanExecuteChanged();
            }
        }
    }
}
