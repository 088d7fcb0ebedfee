/*
 * Stores, reads and removes a license key and a site message as TripleDesCipher-encrypted strings
 * in the current user's registry. The constructor resolves the base key once, and RootKey returns
 * it to every later call. Save, load and delete each walk the same path below it: the fixed
 * registrykey subkey, then the company key, then the product key. Loading reports success only
 * when both values are present and decrypt to non-empty strings.
 */
using Microsoft.Win32;
using System;

namespace Licensing
{
  /// <summary>
  /// 레지스트리 처리 클래스
  /// </summary>
  public class RegistryLicenseStore : RegistryRootBase
  {
    /// <summary>
    /// Set once by OpenBaseKey in the constructor and released in the finalizer.
    /// </summary>
    private readonly RegistryKey _rootKey;

    private string _company;
    private string _product;

    /// <summary>
    /// 기본 생성자
    /// </summary>
    /// <param name="company">회사명</param>
    /// <param name="product">제품명</param>
    public RegistryLicenseStore(string company, string product)
    {
      _rootKey = OpenBaseKey();

      _company = company;
      _product = product;
    }

    /// <summary>
    /// These are value names inside the product key. SaveLicense and LoadLicense have parameters
    /// with the same names that hide these fields, so those methods qualify them with the class
    /// name.
    /// </summary>
    private static readonly string LicenseKey = "LicenseKey";
    private static readonly string SiteMessage = "SiteMessage";

    private static readonly string registrykey = "Software\\WelriVel";

    /// <summary>
    /// Root 레지스트리 키
    /// </summary>
    protected override RegistryKey RootKey => _rootKey;

    /// <summary>
    /// 정보를 저장한다.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="SiteMessage"></param>
    public void SaveLicense(string key, string SiteMessage)
    {
      RegistryKey regkey = OpenKey(RootKey, registrykey, true);
      RegistryKey companykey = OpenKey(regkey, _company, true);
      RegistryKey productkey = OpenKey(companykey, _product, true);

      // Null or empty arguments are skipped, so saving an empty key leaves any previously stored
      // key value as it was.
      if (!string.IsNullOrEmpty(key))
      {
        string cryptkey = TripleDesCipher.Encrypt(key);
        SetKeyValue(productkey, LicenseKey, cryptkey);
      }

      if (!string.IsNullOrEmpty(SiteMessage))
      {
        string cryptSM = TripleDesCipher.Encrypt(SiteMessage);
        SetKeyValue(productkey, RegistryLicenseStore.SiteMessage, cryptSM);
      }
    }

    /// <summary>
    /// 정보를 인출한다.
    /// </summary>
    /// <param name="LicenseKey"></param>
    /// <param name="SiteMessage"></param>
    /// <returns></returns>
    public bool LoadLicense(out string LicenseKey, out string SiteMessage)
    {
      // The outputs start empty so that each early false return leaves them as empty strings.
      LicenseKey = string.Empty;
      SiteMessage = string.Empty;

      RegistryKey regkey = OpenKey(RootKey, registrykey, false);

      if (regkey == null)
        return false;

      RegistryKey companykey = OpenKey(regkey, _company, false);

      if (companykey == null)
        return false;

      RegistryKey productkey = OpenKey(companykey, _product, false);

      if (productkey == null)
        return false;

      // An absent value returns the string.Empty default, which the check below maps to an empty
      // result without calling Decrypt.
      object objkey = GetKeyValue(productkey, RegistryLicenseStore.LicenseKey, string.Empty);

      if (string.IsNullOrEmpty(objkey.ToString()))
        LicenseKey = string.Empty;
      else
        LicenseKey = TripleDesCipher.Decrypt(objkey.ToString());

      object objSM = GetKeyValue(productkey, RegistryLicenseStore.SiteMessage, string.Empty);

      if (string.IsNullOrEmpty(objSM.ToString()))
        SiteMessage = string.Empty;
      else
        SiteMessage = TripleDesCipher.Decrypt(objSM.ToString());

      // Returns true only when both are non-empty. For example, a stored key with no site message
      // gives false even though LicenseKey is filled.
      if (!string.IsNullOrEmpty(LicenseKey))
        return String.IsNullOrEmpty(SiteMessage) == false;

      return false;
    }

    /// <summary>
    /// 정보를 제거한다.
    /// </summary>
    public void DeleteLicense()
    {
      RegistryKey regkey = OpenKey(RootKey, registrykey, false);

      if (regkey == null)
        return;

      RegistryKey companykey = OpenKey(regkey, _company, false);

      if (companykey == null)
        return;

      RegistryKey productkey = OpenKey(companykey, _product, false);

      if (productkey == null)
        return;

      // Only the two values are removed; the company and product keys stay in place.
      if (IsKeyExist(productkey, LicenseKey))
        productkey.DeleteValue(LicenseKey);

      if (IsKeyExist(productkey, SiteMessage))
        productkey.DeleteValue(SiteMessage);
    }

    private RegistryKey OpenBaseKey()
    {
      RegistryKey rkPersonalSetting1;

      // A 32-bit process on a 64-bit OS is given the 64-bit view of the current user hive, so it
      // reads the same keys a 64-bit process would.
      if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
      {
        RegistryKey regkeyCurrentUser = RegistryKey.FromHandle(Registry.CurrentUser.Handle, RegistryView.Registry64);
        rkPersonalSetting1 = OpenKey(regkeyCurrentUser, "Software", false);
      }
      else
      {
        rkPersonalSetting1 = OpenKey(Registry.CurrentUser, "Software", false);
      }

      // A missing base key throws here, so constructing the store fails rather than any later
      // call.
      if (rkPersonalSetting1 == null)
        throw new Exception(string.Format("{0}/{1} 레지스트리 키가 없습니다.", Registry.CurrentUser.Name, "Software"));

      RegistryKey rkPersonalSetting2 = OpenKey(rkPersonalSetting1, "TalvaZa", false);

      if (rkPersonalSetting2 == null)
        throw new Exception(string.Format("{0}/{1} 레지스트리 키가 없습니다.", rkPersonalSetting1.Name, "TalvaZa"));

      return rkPersonalSetting2;
    }

    ~RegistryLicenseStore()
    {
      RootKey?.Dispose();
    }
  }
}
