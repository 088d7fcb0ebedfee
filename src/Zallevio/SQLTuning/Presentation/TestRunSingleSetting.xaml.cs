/*
 * Modal WPF dialog exported through MEF as a non-shared view, so each import gets its own window.
 * Callers open it with ShowDialog(owner); OK ends it with true, and the stop command closes it
 * without a result.
 */
using System.Waf.Applications;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Zallevio.SQLTuning.Applications.Views;
using System.ComponentModel.Composition;
using System.Waf.Foundation;



namespace Zallevio.SQLTuning.Presentation
{
    /// <summary>
    /// TestRunSingleSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(ITestRunSingleSettingView))]
    public partial class TestRunSingleSetting : Window, ITestRunSingleSettingView
    {
        public TestRunSingleSetting()
        {
            InitializeComponent();

            OkButton.AddHandler(Button.ClickEvent, new RoutedEventHandler(OkButton_Click));
        }

        public bool? ShowDialog(object owner)
        {
            // A non-Window owner becomes null, leaving the dialog unowned.
            this.Owner = owner as Window;
            return ShowDialog();
        }

        void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window also closes it, so ShowDialog returns true.
            this.DialogResult = true;
        }

        void StopCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Closing without DialogResult makes ShowDialog return false.
            this.Close();
        }
    }
}
