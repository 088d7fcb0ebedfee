using System.ComponentModel.Composition;
using System.Windows;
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
    }
}
