/*
 * WPF window exported through MEF as the connection editor view, with a new instance for each
 * import; it opens modally under an owner and closes on the stop command.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Zallevio.ConnectionManager.Applications.Views;


namespace Zallevio.ConnectionManager.Presentation
{
    [Export(typeof(IConnectionEditorView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ConnectionEditor : Window, IConnectionEditorView
    {
        public ConnectionEditor()
        {
            InitializeComponent();
        }


        #region IConnectionEditorView
        public void ShowDialog(object aOwner)
        {
            // An owner that is not a Window becomes null, which leaves the dialog unowned and
            // keeps its own icon.
            this.Owner = aOwner as System.Windows.Window;
            if (this.Owner != null) this.Icon = this.Owner.Icon;
            // This calls the parameterless Window overload rather than this method, and it blocks
            // until the dialog closes.
            this.ShowDialog();
        }
        #endregion


        private void StopCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
    }
}
