using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using App;
using Zallevio.Infrastructure.Applications.Views;

namespace GARREVIA.Infrastructure.Presentation.Views
{
    /// <summary>
    /// The main window: menu, toolbar, the navigation tree of connections and sessions, and the session tabs.
    /// </summary>
    [Export(typeof(IMainView))]
    public partial class MainWindow : Window, IMainView
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        public bool IsMaximized
        {
            get { return WindowState == WindowState.Maximized; }
            set { WindowState = value ? WindowState.Maximized : WindowState.Normal; }
        }

        public bool IsWindowStartupCenterScreen
        {
            get { return WindowStartupLocation == WindowStartupLocation.CenterScreen; }
            set { WindowStartupLocation = value ? WindowStartupLocation.CenterScreen : WindowStartupLocation.Manual; }
        }

        /// <summary>A user's pick in the connection combo moves the open session to that connection (the view model's
        /// check asks the page), or is undone when refused.</summary>
        private void OnConnectionPicked(object sender, SelectionChangedEventArgs e)
        {
            var combo = (Selector)sender;
            if (DataContext is ShellViewModel shell && combo.SelectedItem != shell.CurrentConnection)
            {
                Confirm(combo, combo.SelectedItem != null && shell.ConnectionChangingConfirm(combo.SelectedItem));
            }
        }

        /// <summary>A user's pick of another tab, undone while the session of the tab being left works.</summary>
        private void OnTabPicked(object sender, SelectionChangedEventArgs e)
        {
            var tabs = (Selector)sender;
            if (e.OriginalSource == sender && DataContext is ShellViewModel shell && tabs.SelectedItem != shell.SelectedContent)
            {
                Confirm(tabs, shell.TabChangingConfirm(shell.SelectedContent));
            }
        }

        /// <summary>The pick reaches the view model, or the selector shows the view model's choice again.</summary>
        private void Confirm(Selector selector, bool confirmed)
        {
            var binding = selector.GetBindingExpression(Selector.SelectedItemProperty);
            if (confirmed)
            {
                binding.UpdateSource();
            }
            else
            {
                Dispatcher.BeginInvoke(new Action(binding.UpdateTarget));
            }
        }
    }
}
