using System.ComponentModel.Composition;
using System.Windows;

using Zallevio.ConnectionManager.Applications.Views;


namespace Zallevio.ConnectionManager.Presentation
{
    [Export(typeof(IPasswordInputterView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PasswordInputterWindow : Window, IPasswordInputterView
    {
        public PasswordInputterWindow()
        {
            InitializeComponent();
        }

        public bool? ShowDialog(object aOwner, out string aPassword)
        {
            this.Owner = aOwner as System.Windows.Window;
            bool? result = ShowDialog();
            aPassword = result == true ? PasswordInput.Password : null;
            return result;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
