/*
 * Window exported through MEF, with a new instance for each import. Callers show it modally under
 * an owner, and its stop command ends the dialog with a false result.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Zallevio.Module.Common.Applications.Views;

namespace Zallevio.Module.Common.Presentation
{
    /// <summary>
    /// View of the<see cref="ExtractSQL"/>.
    /// </summary>
    [Export(typeof(IExtractSQLView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ExtractSQL : IExtractSQLView
    {
        #region Public Methods

        /// <summary>
        /// Shows the window as a modal dialog
        /// </summary>
        /// <param name="owner">owner</param>
        /// <returns>bool value</returns>
        public bool ShowDialog(object owner)
        {
            // An owner that is not a Window becomes null, so the dialog then opens without an
            // owner.
            Owner = owner as Window;
            // ShowDialog blocks until the window closes, and a null result is turned into false,
            // so callers only ever see true or false.
            return ShowDialog() ?? false;
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ExtractSQL()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Event handlers

        private void StopCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The false set here is the result that ShowDialog(object) hands back to the caller
            // after this command.
            DialogResult = false;
            Close();
        }

        #endregion
    }
}
