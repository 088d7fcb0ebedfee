/*
 * Supplies the support bundle view as a WPF window exported through MEF, with a new instance
 * created for each import; showing it sets the owner and blocks until the window closes.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Zallevio.Infrastructure.Applications.Views;

namespace Zallevio.Infrastructure.Presentation
{
    /// <summary>
    /// Interaction logic for SupportBundleWindow.xaml
    /// </summary>
    [Export(typeof(ISupportBundleView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SupportBundleWindow : Window, ISupportBundleView
    {
        public SupportBundleWindow()
        {
            InitializeComponent();
        }

        public void ShowDialog(object owner)
        {
            // An owner that is not a Window yields null, so the dialog then opens without an
            // owner.
            this.Owner = owner as Window;
            bool? showDialog = this.ShowDialog();
            return;
        }
    }
}
