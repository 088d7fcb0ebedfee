/*
 * Displays an unhandled exception in a dialog. A button lets the user open a support bundle
 * through the injected service, then closes the dialog.
 */
using System;
using System.Windows;
using Zallevio.Interfaces;

namespace Zallevio.Common.Presentation
{
    /// <summary>
    /// Interaction logic for UnhandledException.xaml
    /// </summary>
    public partial class UnhandledExceptionWindow : Window
    {
        private readonly Exception _UnhandledException;
        ISupportBundleService _SBltSvr;

        public UnhandledExceptionWindow(ISupportBundleService aSupportBundleSvr, Exception aException)
        {
            _SBltSvr = aSupportBundleSvr;
            _UnhandledException = aException;

            InitializeComponent();
            // Binds the XAML to this window so it can read UnhandledException.
            this.DataContext = this;
        }

        public Exception UnhandledException { get { return _UnhandledException; } }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _SBltSvr.ShowSupportBundle(this);

            // If shown with ShowDialog, the window closes with a false result once the support
            // bundle call returns.
            DialogResult = false;
        }
    }
}
