namespace Zallevio.Common.Applications.Views {
    using System;
    using System.Waf.Applications;

    public interface ILicenseView : IView {
        event EventHandler Closed;

        void Show();

        void ShowDialog(object owner);

        void Close();
    }

    public interface ILicenseAgreementView : IView {
        bool ShowDialog(object owner);
    }
}
