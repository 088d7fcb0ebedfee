/*
 * Shows a connection profile editor with a NeedDetail flag that defaults to false. Two handlers
 * keep its password box in step with the ConnectionProfile set as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Zallevio.ConnectionManager.Interfaces;

namespace Zallevio.ConnectionManager.Presentation
{
    public partial class ConnectionDetail : UserControl
    {
        #region NeedDetail
        public static readonly DependencyProperty NeedDetailProperty = DependencyProperty.Register("NeedDetail", typeof(bool), typeof(ConnectionDetail), new PropertyMetadata(false));
        public bool NeedDetail
        {
            get { return (bool)GetValue(NeedDetailProperty); }
            set { SetValue(NeedDetailProperty, value); }
        }
        #endregion

        public ConnectionDetail()
        {
            InitializeComponent();
        }

        // PasswordBox.Password cannot be bound: it is copied to and from the connection profile
        private void PasswordBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext that is null or not a ConnectionProfile clears the box, so the
            // previous profile's password is not left visible.
            var profile = e.NewValue as Zallevio.Connection.Oracle.ConnectionProfile;
            ((PasswordBox)sender).Password = profile == null ? string.Empty : profile.Password;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            var profile = box.DataContext as Zallevio.Connection.Oracle.ConnectionProfile;
            // Null is compared as empty, so the write made when the DataContext changes raises
            // this event but stores nothing back. A null password therefore stays null.
            if (profile != null && (profile.Password ?? string.Empty) != box.Password) profile.Password = box.Password;
        }
    }
}
