/*
 * Backup schedule values 0 to 5, followed by licence status names numbered on from 6; Permanent
 * equals Unlimited.
 */
namespace Licensing
{
    public enum BackupSchedule
    {
        Never = 0,
        Hourly = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4,
        Yearly = 5,
        // the licence status (LicenseManager)
        Invalid, InvalidKey, InvalidProduct, InvalidVersion, Limited, Unlimited, Permanent = Unlimited
    }
}
