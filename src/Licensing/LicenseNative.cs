/*
 * Checks a licence key and fills a LicenseInfo with its details. A certificate file's subject is
 * checked first, then the serial number is split out of the key, then the native Execute call
 * writes the product name, version, licence type, expiry days and seats into the buffers and ref
 * values passed to it. Only Execute's return code decides whether the key is accepted.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography.X509Certificates;

namespace Licensing
{
  /// <summary>
  /// PInvoke
  /// </summary>
  public static class LicenseNative
  {
    [DllImport("Zallevio.Control.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    static extern int Execute(string key, string SiteMessage, StringBuilder pbuf, ref int pMajorVer, ref int pMinorVer, StringBuilder pLicType, ref int pExpireDays, ref int pSeats, StringBuilder pError);

    private static CompressionMode2 MakeLicenseType(string str)
    {
      // Comparison is exact and case-sensitive; any other text, including null, maps to None.
      if (str == "10DAYTRIAL")
        return CompressionMode2.Trial10;
      else if (str == "30DAYTRIAL")
        return CompressionMode2.Trial30;
      else if (str == "COMMERCIAL1")
        return CompressionMode2.CommercialNormal1;
      else if (str == "COMMERCIAL2")
        return CompressionMode2.CommercialNormal2;

      return CompressionMode2.None;
    }

    private static bool ValidateCertificate(string certFile)
    {
      X509Certificate2 crt = null;

      try
      {
        crt = new X509Certificate2(certFile);
      }
      catch
      {
        return false;
      }

      if (crt == null)
        return false;

      string subject = crt.Subject.ToString();

      try
      {
        // Takes the text between the first three characters and the first comma. For "CN=Abc, O=X"
        // the comma is at 6, so Substring(3, 3) gives "Abc", which is compared to the expected
        // name ignoring case. With no comma the length is negative, the call throws, and the catch
        // returns false.
        return String.Compare(subject.Substring(3, subject.IndexOf(',') - 3), "welriVel CA", true) == 0;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// 라이선스 키 검증 함수
    /// </summary>
    /// <param name="licenseInfo"></param>
    /// <returns></returns>
    public static bool TryLoadLicense(LicenseInfo licenseInfo)
    {
      if (!ValidateCertificate(@"EP.cer"))
        return false;

      int pos = licenseInfo.Key.IndexOf("=");
      // A key starting with '=' also fails. For "AB=123", pos is 2, so the serial is "123".
      if (pos > 0)
      {
        // remove '='
        licenseInfo.LicenseNumber = licenseInfo.Key.Substring(pos + 1, licenseInfo.Key.Length - pos - 1);
      }
      else
        return false;

      StringBuilder pbuf = new StringBuilder(1024);

      int majorVer = 0;
      int minorVer = 0;

      StringBuilder pLicType = new StringBuilder(128);
      int expireDays = 0;
      int seats = 0;

      StringBuilder pError = new StringBuilder(512);

      // The outputs are copied into licenseInfo even when Execute reports failure.
      int result = Execute(licenseInfo.Key, licenseInfo.SiteMessage, pbuf, ref majorVer, ref minorVer, pLicType, ref expireDays, ref seats, pError);
      licenseInfo.ProductName = pbuf.ToString();
      licenseInfo.MajorVersion = majorVer;
      licenseInfo.MinorVersion = minorVer;
      licenseInfo.KeyType = MakeLicenseType(pLicType.ToString());
      licenseInfo.ExpireDays = expireDays;
      licenseInfo.Seats = seats;

      return result == 0;
    }
  }
}
