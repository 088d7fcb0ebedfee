/*
 * Modal WPF confirmation dialog, exported through MEF as a new instance per import; callers show
 * it over an optional owner window and read true once the script is confirmed.
 */
using Zallevio.Module.Common.Applications.Views;
using System.ComponentModel.Composition;
using Zallevio.ControlLibrary.SQLEditor;
using Zallevio.Module.Common.Applications.ViewModels;
using System.Waf.Applications;
using Zallevio.Module.Common.Applications.Controllers;
using System.Windows;
using System.Windows.Controls;

namespace Zallevio.Module.Common.Presentation.Script
{
    /// <summary>
    /// ScriptConfirmation.xaml에 대한 상호 작용 논리
    /// </summary>
    [Export(typeof(IScriptConfirmationView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ScriptConfirmation : Window, IScriptConfirmationView
    {
        public ScriptConfirmation()
        {
            InitializeComponent();
        }

        public bool? ShowDialog(object owner)
        {
            // If owner is not a Window, the cast yields null, so the dialog opens unowned and
            // keeps its own icon.
            this.Owner = owner as Window;
            if (this.Owner != null) this.Icon = this.Owner.Icon;
            return base.ShowDialog();
        }

        private void ExecuteScript(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            this.DialogResult = true;
        }
	}
}
