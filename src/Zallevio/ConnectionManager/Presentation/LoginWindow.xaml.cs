/*
 * Login dialog exported for MEF as ILoginView, shown modally over an optional owner whose icon it
 * takes. A static field caches one window from GetInstance until any LoginWindow loads. The typed
 * password is pushed into the ConnectionProfile bound as its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;

using Zallevio.ConnectionManager.Applications.Views;


namespace Zallevio.ConnectionManager.Presentation
{
    [Export(typeof(ILoginView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LoginWindow : Window, ILoginView
    {
        private static LoginWindow FInstance;
        public LoginWindow()
        {
            InitializeComponent();
            this.Loaded += LoginWindow_Loaded;
        }

        public ILoginView GetInstance()
        {
            if (FInstance == null) FInstance = new LoginWindow();
            return FInstance;
        }

        void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Because the cache is cleared on load, a window that has been shown is not handed out
            // again by GetInstance, since a closed WPF window cannot be shown again.
            FInstance = null;
        }

        #region ILoginView
        public void ShowDialog(object owner)
        {
            this.Owner = owner as System.Windows.Window;
            if (this.Owner != null) this.Icon = this.Owner.Icon;
            // The dialog result is not passed back to the caller.
            bool? result = this.ShowDialog();
        }

        public void Init()
        {
            return;
        }

        // PasswordBox.Password cannot be bound: it is copied to the connection profile
        private void PasswordInput_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var profile = PasswordInput.DataContext as Zallevio.Connection.Oracle.ConnectionProfile;
            if (profile != null) profile.Password = PasswordInput.Password;
        }
        #endregion
    }
}
