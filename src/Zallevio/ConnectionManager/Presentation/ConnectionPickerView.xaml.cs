/*
 * Modal connection picker window exported for MEF as IConnectionPickerView. NonShared gives each
 * import its own window instance.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

using Zallevio.ConnectionManager.Applications.Views;


namespace Zallevio.ConnectionManager.Presentation
{
    [Export(typeof(IConnectionPickerView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ConnectionPickerView : Window, IConnectionPickerView
    {
        public ConnectionPickerView()
        {
            InitializeComponent();
        }


        public bool? ShowDialog(object aOwner)
        {
            // An owner that is not a Window sets Owner to null, so the dialog then opens without
            // an owner.
            this.Owner = aOwner as System.Windows.Window;
            return ShowDialog();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window closes it and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
