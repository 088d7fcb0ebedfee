// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
using System.ComponentModel.Composition;
using System.Windows;

namespace System.Waf.Applications.Services
{
    /// <summary>The message service over WPF's MessageBox, exported for the program's imports.</summary>
    [Export(typeof(IMessageService))]
    public class MessageService : IMessageService
    {
        public void ShowMessage(object owner, string message) => Show(owner, message, MessageBoxButton.OK, MessageBoxImage.Information);

        public void ShowWarning(object owner, string message) => Show(owner, message, MessageBoxButton.OK, MessageBoxImage.Warning);

        public void ShowError(object owner, string message) => Show(owner, message, MessageBoxButton.OK, MessageBoxImage.Error);

        public bool? ShowQuestion(object owner, string message)
        {
            switch (Show(owner, message, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
            {
                case MessageBoxResult.Yes: return true;
                case MessageBoxResult.No: return false;
                default: return null;
            }
        }

        public bool ShowYesNoQuestion(object owner, string message) =>
            Show(owner, message, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;

        private static MessageBoxResult Show(object owner, string message, MessageBoxButton button, MessageBoxImage image)
        {
            Window window = OwnerWindow(owner);
            string caption = ApplicationInfo.ProductName;
            return window != null
                ? MessageBox.Show(window, message, caption, button, image)
                : MessageBox.Show(message, caption, button, image);
        }

        /// <summary>The window of the owner: the window itself, the view of a view model, else the main window.</summary>
        private static Window OwnerWindow(object owner)
        {
            if (owner is ViewModel viewModel) { owner = viewModel.View; }
            if (owner is Window window) { return window; }
            if (owner is DependencyObject element) { return Window.GetWindow(element); }
            return Application.Current?.MainWindow;
        }
    }
}
