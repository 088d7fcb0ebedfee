/*
 * Holds one license's number, key type, status, remaining days, seat count and expiry date as
 * plain settable properties. IsExpired and IsValid are derived from Status alone, without looking
 * at ExpireDate or ExpireDays.
 */
using System;
namespace Licensing {
    public class LicenseInfo2 {
        private string licenseNumber;
        private CompressionMode2 keyType;
        private BackupSchedule status;
        private int expireDays;
        private int seats;
        private DateTime expireDate;
        public LicenseInfo2() {
        }
        public string LicenseNumber {
            get {
                return licenseNumber;
            } set {
                licenseNumber = value;
            }
        }
        public CompressionMode2 KeyType {
            get {
                return keyType;
            } set {
                keyType = value;
            }
        }
        public BackupSchedule Status {
            get {
                return status;
            } set {
                status = value;
            }
        }
        public int ExpireDays {
            get {
                return expireDays;
            } set {
                expireDays = value;
            }
        }
        public int Seats {
            get {
                return seats;
            } set {
                seats = value;
            }
        }
        public DateTime ExpireDate {
            get {
                return expireDate;
            } set {
                expireDate = value;
            }
        }
        /// <summary>
        /// Status is compared as an int with a stored value, so this flag follows whatever Status
        /// was set to, not the expiry date.
        /// </summary>
        public bool IsExpired {
            get {
                return ((int) Status) == ResourceBytes.ReadInt32(908);
            }
        }
        public bool IsValid {
            get {
                // When Status equals the first stored value the result is a fixed stored flag;
                // otherwise it is true only when Status equals the second stored value.
                if (((int) Status) != ResourceBytes.ReadInt32(912)) {
                    return ((int) Status) == ResourceBytes.ReadInt32(916);
                }
                return ResourceBytes.ReadInt32(920) != 0;
            }
        }
    }
}
