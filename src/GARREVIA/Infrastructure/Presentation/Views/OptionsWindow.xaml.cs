using System.ComponentModel.Composition;
using System.Windows;
using Zallevio.Infrastructure.Applications.Views;

namespace GARREVIA.Infrastructure.Presentation.Views
{
    /// <summary>
    /// The options window.
    /// </summary>
    [Export(typeof(IOptionsView)), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class OptionsWindow : Window, IOptionsView
    {
        public OptionsWindow()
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
