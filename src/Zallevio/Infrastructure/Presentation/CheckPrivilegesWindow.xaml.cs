/*
 * A modal window exported through MEF as the privileges report view, with a new instance for each
 * import. ShowDialog(owner) parents it to the given window, and the close button makes that call
 * return true.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Zallevio.Infrastructure.Applications.Views;

namespace Zallevio.Infrastructure.Presentation
{
    /// <summary>
    /// Interaction logic for CheckPrivilegesWindow.xaml
    /// </summary>
    [Export(typeof(IPrivilegesReportView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CheckPrivilegesWindow : Window, IPrivilegesReportView
    {
        public CheckPrivilegesWindow()
        {
            InitializeComponent();
        }

        public bool ShowDialog(object owner)
        {
            // An owner that is not a Window leaves Owner null, so the icon is not copied and the
            // window has no parent.
            this.Owner = owner as Window;
            if (this.Owner != null) this.Icon = this.Owner.Icon;
            // Closing without the button leaves DialogResult null, which maps to false.
            return this.ShowDialog() ?? false;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window closes it and makes ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
