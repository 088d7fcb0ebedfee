/*
 * Drives a license entry view. The constructor loads the stored license through LicenseService and
 * fills Key, SiteMessage, Warning and LicenseDetail from it. Commands then let the user clear the
 * fields (Change), apply a new key once a license agreement dialog is accepted (Apply), revert to
 * the stored license (Cancel), or close with an optional confirmation (Close). Several boolean
 * outcomes come from ConstantTable.GetValue results compared with zero. The isLicensed and
 * confirmOnClose fields carry state between the constructor, Apply, Close and the two Show
 * methods.
 */
namespace Licensing {
    using System;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.IO;
    using System.Waf.Applications;
    using System.Waf.Applications.Services;
    using System.Windows.Input;
    using Zallevio.Common.Applications.Views;
    
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export()]
    internal class LicenseViewModel : ViewModel<ILicenseView> {
        
        /// <summary>
        /// Used for the missing agreement file error in OpenLicenseAgreement and for the yes/no
        /// prompt in Close.
        /// </summary>
        private readonly IMessageService messageService;
        
        /// <summary>
        /// Because the agreement view model is exported as NonShared, each CreateExport in Apply
        /// yields a fresh instance with its own view.
        /// </summary>
        private readonly ExportFactory<LicenseAgreementViewModel> licenseAgreementViewModelFactory;
        
        private string key;
        
        private string siteMessage;
        
        private string warning;
        
        private LicenseInfo licenseDetail;
        
        private bool isLicenseEditing;
        
        private bool isEnableCancel;
        
        private ICommand openLicenseAgreementCommand;
        
        private ICommand applyCommand;
        
        /// <summary>
        /// Set from LicenseService.LoadLicense in the constructor and changed only after a
        /// successful ApplyLicense. IsGenuineKey and Close read it to decide whether the service's
        /// genuineness applies.
        /// </summary>
        private bool isLicensed;
        
        private ICommand closeCommand;
        
        /// <summary>
        /// Decides whether Close asks for confirmation. The constructor only seeds it; ShowLicense
        /// and ShowLicenseDialog overwrite it with the caller's value.
        /// </summary>
        private bool confirmOnClose;
        
        private ICommand cancelCommand;
        
        private ICommand changeCommand;
        [ImportingConstructor()]
        public LicenseViewModel(ILicenseView view, IMessageService messageService, ExportFactory<LicenseAgreementViewModel> licenseAgreementViewModelFactory) : 
                base(view) {
            // Starting value only, used if Close runs before either Show method has set the
            // caller's choice.
            this.confirmOnClose = ConstantTable.GetValue(44) != 0;
            this.applyCommand = new DelegateCommand(this.Apply);
            this.changeCommand = new DelegateCommand(this.Change);
            this.cancelCommand = new DelegateCommand(this.Cancel);
            this.closeCommand = new DelegateCommand(this.Close);
            this.openLicenseAgreementCommand = new DelegateCommand(this.OpenLicenseAgreement);
            this.messageService = messageService;
            this.licenseAgreementViewModelFactory = licenseAgreementViewModelFactory;
            // Key, SiteMessage, Warning and LicenseDetail are filled only when a stored license
            // loads; otherwise they stay null until the user types or applies.
            this.isLicensed = LicenseService.LoadLicense();
            if (this.isLicensed) {
                this.LoadLicenseKey();
                this.UpdateWarning(LicenseService.LicenseInfo);
                this.UpdateLicenseDetail(LicenseService.LicenseInfo);
            }
            // Editing mode is on exactly when the licensed flag, taken as 0 or 1, equals entry 48.
            // One entry therefore decides the opening mode for both the licensed and the
            // unlicensed start.
            this.IsLicenseEditing = (this.isLicensed ? 1 : 0) == ConstantTable.GetValue(48);
        }
        private void LoadLicenseKey() {
            this.Key = LicenseService.Key;
            this.SiteMessage = LicenseService.SiteMessage;
        }
        /// <summary>
        /// A null license leaves Warning as it was, so a failed Apply that returns no license keeps
        /// the previous text. Each handled status maps to one resource string, and Valid clears the
        /// text. A status not listed in the switch also leaves Warning unchanged.
        /// </summary>
        private void UpdateWarning(LicenseInfo license) {
            if (license == null) {
                return;
            }
            switch (license.Status) {
                case LicenseStatus.Invalid:
                    this.Warning = StringResources.LicenseViewModelWarning_Invalid;
                    return;
                case LicenseStatus.Expired:
                    this.Warning = StringResources.LicenseViewModelWarning_Expired;
                    return;
                case LicenseStatus.Valid:
                    this.Warning = string.Empty;
                    return;
                case LicenseStatus.Warning:
                    // Counts above entry 0 use the plural-days message and the rest use the
                    // single-day message. Both format strings receive ExpireDays as argument 0.
                    if (license.ExpireDays > ConstantTable.GetValue(0)) {
                        this.Warning = string.Format(StringResources.LicenseViewModelWarning_WillExpire_MoreDays, license.ExpireDays);
                        return;
                    }
                    this.Warning = string.Format(StringResources.LicenseViewModelWarning_WillExpire_OneDay, license.ExpireDays);
                    return;
                case LicenseStatus.Trial:
                    this.Warning = StringResources.LicenseViewModelWarning_ExceedTrialLimit;
                    return;
            }
        }
        /// <summary>
        /// A null or Invalid license keeps whatever LicenseDetail held before, which is null after
        /// Change. Invalid details are therefore never shown.
        /// </summary>
        private void UpdateLicenseDetail(LicenseInfo license) {
            if (license == null || license.Status == LicenseStatus.Invalid) {
                return;
            }
            this.LicenseDetail = license;
        }
        public string Key {
            get {
                return this.key;
            }
            // Trimming removes spaces around a pasted key, so Apply's blank check and
            // LicenseService both see the bare text. Null is passed through unchanged.
            set {
                if (value != null) {
                    value = value.Trim();
                }
                this.SetProperty(ref this.key, value, "Key");
            }
        }
        public string SiteMessage {
            get {
                return this.siteMessage;
            }
            set {
                if (value != null) {
                    value = value.Trim();
                }
                this.SetProperty(ref this.siteMessage, value, "SiteMessage");
            }
        }
        public string Warning {
            get {
                return this.warning;
            }
            set {
                this.SetProperty(ref this.warning, value, "Warning");
            }
        }
        public string TitleCaption {
            get {
                return string.Format(StringResources.Licensing_Caption, ApplicationInfo.ProductName);
            }
        }
        public LicenseInfo LicenseDetail {
            get {
                return this.licenseDetail;
            }
            private set {
                this.SetProperty(ref this.licenseDetail, value, "LicenseDetail");
            }
        }
        public bool IsLicenseEditing {
            get {
                return this.isLicenseEditing;
            }
            set {
                this.SetProperty(ref this.isLicenseEditing, value, "IsLicenseEditing");
            }
        }
        /// <summary>
        /// Only Change sets this value. The name string given to SetProperty matches the property
        /// as spelled, so bindings receive the notification.
        /// </summary>
        public bool IsEable_Cancel {
            get {
                return this.isEnableCancel;
            }
            set {
                this.SetProperty(ref this.isEnableCancel, value, "IsEable_Cancel");
            }
        }
        public ICommand OpenLicenseAgreementCommand {
            get {
                return this.openLicenseAgreementCommand;
            }
        }
        /// <summary>
        /// When the service reports a genuine key, or when the flag is set, the Russian file is
        /// returned without checking that it exists. The non-short-circuit | always evaluates
        /// IsGenuine. Otherwise the English file is preferred, with the Russian path as a fallback
        /// if the English file is absent.
        /// </summary>
        private string GetLicenseAgreementFile(bool useRussian) {
            if (LicenseService.IsGenuine | useRussian) {
                return System.IO.Path.Combine(Directory.GetCurrentDirectory(), "licagreement_ru.rtf");
            }
            string agreementFile = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "licagreement_en.rtf");
            if (!File.Exists(agreementFile)) {
                agreementFile = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "licagreement_ru.rtf");
            }
            return agreementFile;
        }
        /// <summary>
        /// Only this caller checks existence and shows an error for a missing file. Process.Start
        /// on a document path opens it with the shell's associated application.
        /// </summary>
        private void OpenLicenseAgreement() {
            string file = this.GetLicenseAgreementFile(ConstantTable.GetValue(4) != 0);
            if (File.Exists(file) == false) {
                this.messageService.ShowError(StringResources.LicenseViewModelFile_Error);
                return;
            }
            Process.Start(file);
        }
        public ICommand ApplyCommand {
            get {
                return this.applyCommand;
            }
        }
        /// <summary>
        /// Both fields must be non-blank. Otherwise the Invalid warning is shown and nothing else
        /// happens. The license is submitted only after the agreement dialog returns true.
        /// Declining or closing the dialog leaves all state as it was.
        /// </summary>
        private void Apply() {
            if (string.IsNullOrWhiteSpace(this.Key) || string.IsNullOrWhiteSpace(this.SiteMessage)) {
                this.Warning = StringResources.LicenseViewModelWarning_Invalid;
                return;
            }
            string licenseAgreeFile = this.GetLicenseAgreementFile(ConstantTable.GetValue(8) != 0);
            LicenseAgreementViewModel licenseAgreementViewModel = this.licenseAgreementViewModelFactory.CreateExport().Value;
            if (licenseAgreementViewModel.ShowLicenseAgreement(base.View, licenseAgreeFile) == false) {
                return;
            }
            LicenseInfo license;
            // Warning and detail are refreshed from the returned license even when ApplyLicense
            // fails, so the failure status shows. The licensed and editing flags change only on
            // success.
            if (LicenseService.ApplyLicense(this.Key, this.SiteMessage, out license)) {
                this.isLicensed = ConstantTable.GetValue(12) != 0;
                this.IsLicenseEditing = ConstantTable.GetValue(16) != 0;
            }
            this.UpdateWarning(license);
            this.UpdateLicenseDetail(license);
        }
        public ICommand CloseCommand {
            get {
                return this.closeCommand;
            }
        }
        /// <summary>
        /// When licensed, the service's own answer is used; otherwise the result falls back to
        /// entry 20.
        /// </summary>
        public bool IsGenuineKey {
            get {
                if (this.isLicensed) {
                    return LicenseService.IsGenuine;
                }
                return ConstantTable.GetValue(20) != 0;
            }
        }
        /// <summary>
        /// The prompt appears only when confirmation is on and the license is missing or not
        /// genuine. Answering no cancels the close.
        /// </summary>
        private void Close() {
            if (this.confirmOnClose) {
                if (this.isLicensed == false || LicenseService.IsGenuine == false) {
                    string msg = string.Format(StringResources.LicenseViewModelCloseWarning, ApplicationInfo.ProductName);
                    if (this.messageService.ShowYesNoQuestion(msg) == false) {
                        return;
                    }
                }
            }
            base.ViewCore.Close();
        }
        public ICommand CancelCommand {
            get {
                return this.cancelCommand;
            }
        }
        /// <summary>
        /// Editing mode changes only when RestoreLicense's result is true. A blank stored key or
        /// site message makes that result come from entry 36 instead of entry 40.
        /// </summary>
        private void Cancel() {
            if (this.RestoreLicense()) {
                this.IsLicenseEditing = ConstantTable.GetValue(24) != 0;
            }
        }
        public ICommand ChangeCommand {
            get {
                return this.changeCommand;
            }
        }
        /// <summary>
        /// Clears every input and status field through the property setters, so bindings are
        /// notified. LicenseDetail goes through its private setter to null. The editing and
        /// Cancel-enabled flags then take entries 28 and 32.
        /// </summary>
        private void Change() {
            this.Key = string.Empty;
            this.SiteMessage = string.Empty;
            this.Warning = string.Empty;
            this.LicenseDetail = null;
            this.IsLicenseEditing = ConstantTable.GetValue(28) != 0;
            this.IsEable_Cancel = ConstantTable.GetValue(32) != 0;
        }
        /// <summary>
        /// When either stored value is blank, the fields are left as the user has them and entry 36
        /// is returned. Otherwise the stored key, warning and detail are reloaded and entry 40 is
        /// returned.
        /// </summary>
        private bool RestoreLicense() {
            if (string.IsNullOrWhiteSpace(LicenseService.Key) || string.IsNullOrWhiteSpace(LicenseService.SiteMessage)) {
                return ConstantTable.GetValue(36) != 0;
            }
            this.LoadLicenseKey();
            this.UpdateWarning(LicenseService.LicenseInfo);
            this.UpdateLicenseDetail(LicenseService.LicenseInfo);
            return ConstantTable.GetValue(40) != 0;
        }
        /// <summary>
        /// Shows the view modeless, so this call returns at once. confirmOnClose is set first
        /// because Close reads it.
        /// </summary>
        public void ShowLicense(bool confirmOnClose) {
            this.confirmOnClose = confirmOnClose;
            base.ViewCore.Show();
        }
        /// <summary>
        /// Modal variant. It blocks until the view closes and ignores the dialog result.
        /// </summary>
        public void ShowLicenseDialog(object owner, bool confirmOnClose) {
            this.confirmOnClose = confirmOnClose;
            base.ViewCore.ShowDialog(owner);
        }
    }
}
