/*
 * Holds the path of a license agreement file for a dialog view. ShowLicenseAgreement stores the
 * path before it shows the view modally and returns the dialog's result. Any binding to
 * LicenseAgreementFile therefore already sees the new path while the dialog is open.
 */
namespace Licensing {
    using System.ComponentModel.Composition;
    using System.Waf.Applications;
    using Zallevio.Common.Applications.Views;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Designed as desired.")]
    [Export()]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class LicenseAgreementViewModel : ViewModel<ILicenseAgreementView> {
        
        private string licenseAgreementFile;
        [ImportingConstructor()]
        internal LicenseAgreementViewModel(ILicenseAgreementView view) : 
                base(view) {
        }
        public bool ShowLicenseAgreement(object owner, string file) {
            this.licenseAgreementFile = file;
            return this.ViewCore.ShowDialog(owner);
        }
        public string LicenseAgreementFile {
            get {
                return this.licenseAgreementFile;
            }
        }
    }
}
