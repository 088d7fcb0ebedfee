/*
 * Window exported through MEF, with a new instance for each import. Callers show it modally under
 * an owner; clicking OK sets a true result, while the stop command closes the window without
 * setting one.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Zallevio.Module.Common.Applications.Views;

namespace Zallevio.Module.Common.Presentation
{
    /// <summary>
    /// View of the<see cref="VariableBindings"/>.
    /// </summary>
    [Export(typeof(IVariableBindingsView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class VariableBindings : IVariableBindingsView
    {
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public VariableBindings()
        {
            this.InitializeComponent();

            // The OK click handler is attached in code with AddHandler on ButtonBase.ClickEvent,
            // so OkButton_Click runs whenever the button raises Click.
            okButton.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OkButton_Click));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the window as a modal dialog
        /// </summary>
        /// <param name="owner">owner</param>
        /// <returns>bool value or Null</returns>
        public bool? ShowDialog(object owner)
        {
            Owner = owner as Window;
            // Unlike ExtractSQL, the nullable result is passed back unchanged, so callers must
            // handle null themselves.
            return ShowDialog();
        }

        #endregion

        #region Event handlers

        private void StopCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Closes without assigning DialogResult, unlike the OK path.
            Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true on a window shown modally closes it and makes
            // ShowDialog return true.
            DialogResult = true;
        }

        #endregion
    }
}
