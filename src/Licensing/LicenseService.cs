namespace Licensing {
    using System;

    public enum LicenseStatus {
        Invalid,
        Expired,
        Valid,
        Warning,
        Trial
    }

    /// <summary>
    /// The licence of this installation as the licence dialog shows it: LicenseManager checks the key and keeps it.
    /// </summary>
    internal static class LicenseService {
        public static string Key {
            get { return LicenseManager.Key; }
        }

        public static string SiteMessage {
            get { return LicenseManager.SiteMessage; }
        }

        public static LicenseInfo LicenseInfo { get; private set; }

        public static bool IsGenuine {
            get { return LicenseManager.IsRegistered; }
        }

        public static bool LoadLicense() {
            bool activated = LicenseManager.Activate();
            LicenseInfo = ToLicenseInfo(LicenseManager.Key, LicenseManager.SiteMessage, LicenseManager.LicenseInfo);
            return activated;
        }

        public static bool ApplyLicense(string key, string siteMessage, out LicenseInfo license) {
            LicenseInfo2 result;
            bool registered = LicenseManager.Register(key, siteMessage, out result);
            license = ToLicenseInfo(key, siteMessage, result);
            if (registered) {
                LicenseInfo = license;
            }
            return registered;
        }

        private static LicenseInfo ToLicenseInfo(string key, string siteMessage, LicenseInfo2 info) {
            if (info == null) {
                return null;
            }
            return new LicenseInfo(key, siteMessage) {
                LicenseNumber = info.LicenseNumber,
                KeyType = info.KeyType,
                ExpireDays = info.ExpireDays,
                Seats = info.Seats,
                Status = !info.IsValid ? LicenseStatus.Invalid : info.Status == BackupSchedule.Limited ? LicenseStatus.Warning : LicenseStatus.Valid
            };
        }
    }
}
