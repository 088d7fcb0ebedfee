/*
 * Shows the license agreement text in a DevExpress rich text editor as a modal dialog, exported
 * through MEF as ILicenseAgreementView with a new instance per import. The constructor hides
 * clipboard, drag-and-drop and file commands in the editor. ShowDialog loads the text from the
 * file named by the view model in DataContext, then blocks until the window closes.
 */
using System.Waf.Applications;
using System.Windows;

using Zallevio.Common.Applications.Views;
using System.ComponentModel.Composition;
using DevExpress.XtraRichEdit;

namespace Zallevio.Common.Presentation
{
    /// <summary>
    /// Interaction logic for EULAView.xaml
    /// </summary>
    [Export(typeof(ILicenseAgreementView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LicenseAgreementWindow : Window, ILicenseAgreementView
    {
        public LicenseAgreementWindow()
        {
            this.InitializeComponent();

            //Disable Command 
            //Command need to be disable : Cut, Copy, Paste, CreateNew <UpdateXml>, Drag, drop, Save, SaveAs, Open
            //Setting each or values
            //Ref Link : http://www.devexpress.com/Support/Center/Question/Details/T646942
            LicenseTextEditor.BehaviorOptions.Cut = DocumentCapability.Hidden;
            LicenseTextEditor.BehaviorOptions.Copy = DocumentCapability.Hidden;
            LicenseTextEditor.BehaviorOptions.Paste = DocumentCapability.Hidden;
            LicenseTextEditor.BehaviorOptions.CreateNew = DocumentCapability.Hidden;
            LicenseTextEditor.BehaviorOptions.Drag = DocumentCapability.Hidden;
            LicenseTextEditor.BehaviorOptions.Drop = DocumentCapability.Hidden;
            LicenseTextEditor.BehaviorOptions.Save = DocumentCapability.Hidden;
            LicenseTextEditor.BehaviorOptions.SaveAs = DocumentCapability.Hidden;
            LicenseTextEditor.BehaviorOptions.Open = DocumentCapability.Hidden;
        }

        public bool ShowDialog(object owner)
        {
            this.Owner = owner as Window;
            // DataContext must already hold a LicenseAgreementViewModel. Otherwise file is null,
            // File.Exists returns false and the editor stays empty.
            var file = (this.DataContext as Licensing.LicenseAgreementViewModel)?.LicenseAgreementFile;
            if (System.IO.File.Exists(file))
            {
                LicenseTextEditor.Text = System.IO.File.ReadAllText(file);
            }
            // A null dialog result, as when the window closes without one being set, is reported
            // as false.
            return this.ShowDialog() ?? false;
        }

        private void StopCommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Setting DialogResult on a modal window ends ShowDialog, which then returns false to
            // the caller.
            DialogResult = false;
            Close();
        }
    }
}
