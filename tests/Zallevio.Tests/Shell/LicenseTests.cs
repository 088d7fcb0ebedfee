using System.Linq;
using Licensing;
using Xunit;
using Zallevio.Common.Applications.Views;
using Zallevio.Interfaces;
using Zallevio.Tests.Options;

namespace Zallevio.Tests.Shell
{
    [Collection("Registry")]
    public class LicenseTests : RegistryTest
    {
        /// <summary>Opens the licence dialog from the Help menu of the started program; the user applies a key in it.</summary>
        private static LicenseViewModel ApplyKey(ProgramParts program, string key)
        {
            LicenseViewModel dialog = null;
            program.Dialogs[typeof(ILicenseView)] = view =>
            {
                dialog = (LicenseViewModel)view.DataContext;
                Assert.True(dialog.IsLicenseEditing);
                dialog.Key = key;
                dialog.SiteMessage = "site";
                dialog.ApplyCommand.Execute(null);
                return true;
            };
            program.Get<IApplicationService>().ShowLicense();
            return dialog;
        }

        [Fact]
        public void AKeyIsRefusedWithoutTheLicenceFilesAndTheProgramStaysLimited()
        {
            using (var program = new ProgramParts().Start())
            {
                var dialog = ApplyKey(program, "GARREVIA=0001-0002");

                Assert.Single(program.Shown, "ILicenseAgreementView.ShowDialog");
                Assert.Equal(StringResources.LicenseViewModelWarning_Invalid, dialog.Warning);
                Assert.True(dialog.IsLicenseEditing);
                Assert.True(program.Get<IApplicationService>().IsLimitedVersion);
            }
        }

        [Fact]
        public void AnEmptyKeyIsRefusedBeforeTheAgreementIsShown()
        {
            using (var program = new ProgramParts().Start())
            {
                var dialog = ApplyKey(program, "");

                Assert.DoesNotContain("ILicenseAgreementView.ShowDialog", program.Shown);
                Assert.Equal(StringResources.LicenseViewModelWarning_Invalid, dialog.Warning);
            }
        }
    }
}
