/*
 * Reads, checks and stores software serial numbers for one product and keeps the last accepted
 * serial, site message and license details in static properties. Initialize must run first,
 * because Activate and Register throw until it has stored the product name and the key used to
 * open the profile store. Activate loads the saved profiles, picks the single entry for the
 * current product type and assembly version, and verifies it. Register verifies a new serial first
 * and saves it only when the verified info reports IsValid. Both go through Verify, which runs the
 * request through the native load, product-name, version and key-type checks in that order and
 * stops at the first failure.
 */
namespace Licensing {
    
    using System;
    using System.Linq;
    using Zallevio.Common.Business.License;
    using System.Waf.Applications;

    /// <summary>
    /// License 설치 및 인증 관련 Class
    /// </summary>
    public static class LicenseManager
    {
        // 초기화 실행 여부
        private static bool initialized = false;

        // 제품 명칭
        private static string productName;

        // 암/복호화 키
        private static string encryptionKey;

        // 제품 버전
        private static string productVersion;

        // 저장된 Serial No.
        public static string Key { get; private set; }
        /// <summary>
        /// Activate and Register set Key, SiteMessage and LicenseInfo together; Activate clears all
        /// three to null when no matching profile exists.
        /// </summary>
        public static string SiteMessage { get; private set; }

        // License 인증 후 License 정보
        public static LicenseInfo2 LicenseInfo { get; private set; }

        // 유효성 검사
        public static bool IsActivated
        {
            // Reports the stored info's IsExpired flag, and false while nothing has been loaded.
            get
            {
                if (LicenseInfo != null)
                {
                    return LicenseInfo.IsExpired;
                }

                return false;
            }
        }

        public static bool IsRegistered
        {
            // Mirrors the IsValid flag of the last verified info, and is false before any Activate
            // or Register call has stored one.
            get
            {
                if (LicenseInfo != null)
                {
                    return LicenseInfo.IsValid;
                }

                return false;
            }
        }

        // 버전 추출
        private static void ParseVersion(out int major, out int minor)
        {
            var version = ApplicationInfo.Version;

            var parts = version.Split(new char[] { '.' });

            if (parts.Length != 4)
                throw new System.ArgumentException("Invalid product version of assembly.");

            major = int.Parse(parts[0]);
            minor = int.Parse(parts[1]);
        }

        /// <summary>
        /// Rejects a null or empty key or site message before calling the native loader, which must
        /// also succeed and fills the request's fields that the later checks read.
        /// </summary>
        private static bool ValidateRequest(LicenseInfo request)
        {
            if (string.IsNullOrEmpty(request.Key) || string.IsNullOrEmpty(request.SiteMessage))
                return false;
            else if (!LicenseNative.TryLoadLicense(request))
                return false;

            return true;
        }

        private static void CopyLicenseDetails(LicenseInfo request, ref LicenseInfo2 licenseInfo)
        {
            licenseInfo.LicenseNumber = request.LicenseNumber;
            licenseInfo.KeyType = request.KeyType;
            licenseInfo.ExpireDays = request.ExpireDays;
            // The expiry date is counted from the moment of verification, so every Activate or
            // Register call recomputes it: ExpireDays 30 gives a date 30 days after that call.
            licenseInfo.ExpireDate = System.DateTime.Now.AddDays(request.ExpireDays);
            licenseInfo.Seats = request.Seats;
        }

        private static bool CheckProductName(LicenseInfo request)
        {
            if (request.ProductName != productName)
                return false;

            return true;
        }

        /// <summary>
        /// Both the major and the minor number in the license must equal the running assembly's;
        /// the build and revision parts are ignored.
        /// </summary>
        private static bool CheckVersion(LicenseInfo request)
        {
            int major = 0;
            int minor = 0;

            ParseVersion(out major, out minor);

            if (request.MajorVersion != major ||
                request.MinorVersion != minor)
                return false;

            return true;
        }

        private static BackupSchedule GetStatus(LicenseInfo request)
        {
            // Only the Default and Balanced key types get past this guard, and every other type
            // yields Invalid.
            if (request.KeyType != CompressionMode2.Default &&
                request.KeyType != CompressionMode2.Balanced)
            {
                return BackupSchedule.Invalid;
            }

            switch (request.KeyType)
            {
                case CompressionMode2.Default:
                case CompressionMode2.Compact:
                case CompressionMode2.Maximum:
                    // With a Default key, ExpireDays 30 yields Limited, while ExpireDays 0 or less
                    // yields Unlimited.
                    if (request.ExpireDays > 0)
                        return BackupSchedule.Limited;
                    else
                        return BackupSchedule.Unlimited;

                case CompressionMode2.Balanced:
                    return BackupSchedule.Permanent;

                default:
                    return BackupSchedule.Invalid;
            }
        }

        /// <summary>
        /// License 유효성 검사
        /// </summary>
        /// <param name="key">Serial No.</param>
        /// <param name="siteMessage">설치 위치</param>
        private static bool Verify(string key, string siteMessage, out LicenseInfo2 licenseInfo)
        {
            // The result starts as Invalid, and each failed step overwrites Status with its own
            // reason before returning false, so callers always receive a non-null info object.
            var result = new LicenseInfo2();
            result.Status = BackupSchedule.Invalid;

            var request = new LicenseInfo(key, siteMessage);

            // Step 1 : 키 및 입력 문자열의 유효성 체크
            if (!ValidateRequest(request))
            {
                result.Status = BackupSchedule.InvalidKey;
                licenseInfo = result;

                return false;
            }

            // Details are copied before the product and version checks, so an info rejected for
            // product or version still carries the license number, key type and expiry.
            CopyLicenseDetails(request, ref result);

            // 제품 명칭 체크
            if (!CheckProductName(request))
            {
                result.Status = BackupSchedule.InvalidProduct;
                licenseInfo = result;

                return false;
            }

            // Step 4 : Assembly 버전 체크
            if (!CheckVersion(request))
            {
                result.Status = BackupSchedule.InvalidVersion;
                licenseInfo = result;

                return false;
            }

            // Step 5 : License Type 체크
            result.Status = GetStatus(request);
            // A key type that GetStatus maps to Invalid fails here with Status left as Invalid,
            // not with a separate reason code.
            if (result.Status == BackupSchedule.Invalid)
            {
                licenseInfo = result;
                return false;
            }

            licenseInfo = result;
            return true;
        }

        // 제품 유형 추출
        private static ProductType GetProductType()
        {
            return ProductType.Default;
        }

        private static void EnsureInitialized()
        {
            if (!initialized)
            {
                throw new System.Exception("Please first invoked SetSerialNoVerify.");
            }
        }

        /// <summary>
        /// 제품 이름, 암/복호화 키, 버전을 설정
        /// </summary>
        /// <param name="name">제품 명</param>
        /// <param name="key">암/복호화 키</param>
        /// <param name="version">제품 버전</param>
        public static void Initialize(string name, string key, string version)
        {
            productName = name;
            encryptionKey = key;
            productVersion = version;

            initialized = true;
        }

        /// <summary>
        /// 저장된 Software License 정보를 추출하고 해당 License가 유효한지 검증
        /// </summary>
        /// <returns>License 유효여부</returns>
        public static bool Activate()
        {
            // Throws through EnsureInitialized when Initialize has not been called.
            var filter = new { ProductType = default(ProductType), ProductVersion = default(double) };

            EnsureInitialized();

            LicenseInfo2 licenseInfo = null;
            // An empty store clears the static license state and returns false without any
            // verification.
            SnProfileRepository repository = new ProfileStore().LoadProfile(encryptionKey);
            if (!repository.Keys.Any())
            {
                Key = null;
                SiteMessage = null;
                LicenseInfo = null;

                return false;
            }

            filter = new { ProductType = GetProductType(), ProductVersion = 0.0 };

            int nMajorVersion = 0;
            int nMinorVersion = 0;

            ParseVersion(out nMajorVersion, out nMinorVersion);
            filter = new { ProductType = filter.ProductType, ProductVersion = nMajorVersion + (double)nMinorVersion / 10 };

            // SingleOrDefault throws if more than one profile has this type and version, and
            // returns null if none does.
            var snp = repository.Keys.Where(c => c.ProductType == filter.ProductType && c.ProductVersion == filter.ProductVersion).SingleOrDefault();
            if (snp == null)
            {
                Key = null;
                SiteMessage = null;
                LicenseInfo = null;

                return false;
            }
            else
            {
                // The stored key, site message and info are kept even when verification fails, so
                // IsRegistered and the status code stay readable after a false result.
                bool ret = Verify(snp.Key, snp.SiteMessage, out licenseInfo);

                Key = snp.Key;
                SiteMessage = snp.SiteMessage;
                LicenseInfo = licenseInfo;

                if (!ret)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 시리얼 넘버 정보를 등록함
        /// </summary>
        /// <returns>성공여부</returns>
        public static bool Register(string key, string siteMessage, out LicenseInfo2 licenseInfo)
        {
            // Verification must succeed and the resulting info must report IsValid before the
            // store is opened. On either failure the static properties are left unchanged.
            var input = new { Key = key };

            EnsureInitialized();

            // Step 1 : 실행중인 Assembly 유효성 체크
            if (!Verify(input.Key, siteMessage, out licenseInfo))
            {
                return false;
            }

            if (!licenseInfo.IsValid)
            {
                return false;
            }

            ProfileStore repositoryManager = new ProfileStore();
            SnProfileRepository repository = repositoryManager.LoadProfile(encryptionKey);

            // Step 2 : 현재 Assembly의 버전 구성
            var filter = new
            {
                ProductType = GetProductType(),
                ProductVersion = 0.0
            };

            int nMajorVersion = 0;
            int nMinorVersion = 0;

            ParseVersion(out nMajorVersion, out nMinorVersion);
            filter = new { ProductType = filter.ProductType, ProductVersion = nMajorVersion + (double)nMinorVersion / 10 };

            // The static state is updated before the store is written, so it reflects the new
            // serial even when no save happens below.
            Key = input.Key;
            SiteMessage = siteMessage;
            LicenseInfo = licenseInfo;

            // Step 3 : 저장소에 저장하기 위한 컨테이너 검색
            if (!repository.Keys.Any(x => x.Key == input.Key && x.SiteMessage == siteMessage && x.ProductType == filter.ProductType))
            {
                // If no entry has this key, site message and product type, any entry for the same
                // type and version is replaced, leaving at most one per type and version for
                // Activate's SingleOrDefault. If an entry already matches, possibly under an older
                // version, nothing is written.
                SnProfile profile = repository.Keys.Find(x => x.ProductType == filter.ProductType && x.ProductVersion == filter.ProductVersion);

                if (profile != null)
                    repository.Keys.Remove(profile);

                SnProfile newContainer = new SnProfile(input.Key, siteMessage, filter.ProductVersion, filter.ProductType);
                repository.Keys.Add(newContainer);

                repositoryManager.SaveProfile(repository, encryptionKey);
            }

            // Returns true once verification passes, whether or not the store was written.
            return true;
        }
    }
}
