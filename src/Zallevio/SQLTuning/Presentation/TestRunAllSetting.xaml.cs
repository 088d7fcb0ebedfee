/*
 * Provides a modal settings dialog exported through MEF as the run-all-setting view, with a new
 * instance created for each import. The caller opens it with an owner, and the result is true when
 * confirmed or false when stopped.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Zallevio.SQLTuning.Applications.Views;
using System.Waf.Applications;

using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Interop;

using System.Windows.Markup;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Docking;
using Zallevio.Common.Business;
using Zallevio.Common.Presentation;
using Zallevio.SQLTuning.Business;
using Zallevio.SQLTuning.Domain;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.SQLTuning.Applications;

namespace Zallevio.SQLTuning.Presentation
{
    [Export(typeof(ITestRunAllSettingView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TestRunAllSetting : Window, ITestRunAllSettingView
    {
        #region Constructors
        public TestRunAllSetting()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since ConfirmButton exists only after the XAML is
            // loaded.
            ConfirmButton.AddHandler(Button.ClickEvent, new RoutedEventHandler(OkButton_Click));
        }

        #endregion

        #region Methods
        public bool? ShowDialog(object owner)
        {
            // An owner that is not a Window becomes null, leaving the dialog unowned.
            Owner = owner as Window;
            return ShowDialog();
        }
        #endregion

        #region privates
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }
        private void StopCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            Close();
        }

        #endregion
    }
}
