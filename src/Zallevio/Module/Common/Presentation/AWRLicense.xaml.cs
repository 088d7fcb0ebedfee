/*
 * Shows a license dialog, created anew for each import, that returns true only when OK is clicked.
 * ShowDialog(owner) blocks until the stop command returns false or OK returns true.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Zallevio.Module.Common.Applications.Views;

namespace Zallevio.Module.Common.Presentation
{
    /// <summary>
    /// View of the<see cref="AWRLicense"/>.
    /// </summary>
    [Export(typeof(IAWRLicenseView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AWRLicense : IAWRLicenseView
    {
        #region Public Methods

        /// <summary>
        /// Shows the window as a modal dialog
        /// </summary>
        /// <param name="owner">owner</param>
        /// <returns>bool value</returns>
        public bool ShowDialog(object owner)
        {
            // A non-Window owner becomes null, so the dialog opens without an owner.
            Owner = owner as Window;
            // Closing without a result gives null, which is reported as false.
            return ShowDialog() ?? false;
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AWRLicense()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Event handlers

        private void StopCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window, so no Close call is needed.
            DialogResult = true;
        }

        #endregion
    }
}
