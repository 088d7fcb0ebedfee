using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Licensing;
using Xunit;
using Zallevio.Common.Applications.Views;
using Zallevio.Tests.Options;

namespace Zallevio.Tests.Shell
{
    [Collection("Licence")]
    public class LicenseTests
    {
        private class LicenseView : ILicenseView
        {
            public object DataContext { get; set; }
            public event EventHandler Closed { add { } remove { } }
            public void Show() { }
            public void ShowDialog(object owner) { }
            public void Close() { }
        }

        private class AgreementView : ILicenseAgreementView
        {
            public int Shown;
            public object DataContext { get; set; }
            public bool ShowDialog(object owner) { Shown++; return true; }
        }

        private static App.LicenseController StartedController()
        {
            var controller = new App.LicenseController(new Lazy<CompositionContainer>(() => null));
            controller.Initialize();
            return controller;
        }

        private static LicenseViewModel LicenseDialog(AgreementView agreementView)
        {
            var agreement = new LicenseAgreementViewModel(agreementView);
            var factory = new ExportFactory<LicenseAgreementViewModel>(() => Tuple.Create(agreement, (Action)(() => { })));
            return new LicenseViewModel(new LicenseView(), new RecordingMessages(), factory);
        }

        [Fact]
        public void AKeyIsRefusedWithoutTheLicenceFilesAndTheProgramStaysLimited()
        {
            var controller = StartedController();
            var agreementView = new AgreementView();
            var dialog = LicenseDialog(agreementView);
            Assert.True(dialog.IsLicenseEditing);

            dialog.Key = "GARREVIA=0001-0002";
            dialog.SiteMessage = "site";
            dialog.ApplyCommand.Execute(null);

            Assert.Equal(1, agreementView.Shown);
            Assert.Equal(StringResources.LicenseViewModelWarning_Invalid, dialog.Warning);
            Assert.True(dialog.IsLicenseEditing);
            Assert.False(controller.IsNeverExpire);
        }

        [Fact]
        public void AnEmptyKeyIsRefusedBeforeTheAgreementIsShown()
        {
            StartedController();
            var agreementView = new AgreementView();
            var dialog = LicenseDialog(agreementView);

            dialog.SiteMessage = "site";
            dialog.ApplyCommand.Execute(null);

            Assert.Equal(0, agreementView.Shown);
            Assert.Equal(StringResources.LicenseViewModelWarning_Invalid, dialog.Warning);
        }
    }
}
