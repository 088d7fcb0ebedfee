using System.ComponentModel.Composition;
using System.Windows;
using Zallevio.Infrastructure.Applications.Views;

namespace GARREVIA.Infrastructure.Presentation.Views
{
    /// <summary>
    /// The About window.
    /// </summary>
    [Export(typeof(IAboutView)), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AboutWindow : Window, IAboutView
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        public void ShowDialog(object owner)
        {
            Owner = owner as Window;
            ShowDialog();
        }
    }
}
