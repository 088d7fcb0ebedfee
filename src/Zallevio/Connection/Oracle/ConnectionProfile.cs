/*
 * Holds one saved Oracle connection: key, name, credentials, login mode, version info and a nested
 * connection detail tree. Changes are raised through SetProperty and forwarded from the detail. A
 * new instance gets a fully built detail tree, and Initialize then prepares that tree's sub-models
 * and attaches it. Equality matches by key, then by name, then by user plus authentication.
 * IsFullFilled checks the fields a connection needs before it is used.
 */
namespace Zallevio.Connection.Oracle
{
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using Zallevio.Common.Business;

    [Serializable, XmlRoot("ConnectionProfile")]
    public class ConnectionProfile : ConnectionContentModel
    {
        #region 变量

        /// <summary>
        /// 主键
        /// </summary>
        private String FKey;

        /// <summary>
        /// 连接名
        /// </summary>
        private String FName;

        /// <summary>
        /// 用户名
        /// </summary>
        private String FUser;

        /// <summary>
        /// 用户密码
        /// </summary>
        private String FPassword;

        /// <summary>
        /// 是否保存密码
        /// </summary>
        private Boolean FSavePassword;

        /// <summary>
        /// 数据库版本是否满足要求
        /// </summary>
        private Boolean FIsSupportedVersion;

        /// <summary>
        /// 数据库版本
        /// </summary>
        private String FDBVersion;

        /// <summary>
        /// 连接细节
        /// </summary>
        private ConnectionDetail FProfile;

        /// <summary>
        /// 文件名
        /// </summary>
        private String FFileName;

        /// <summary>
        /// 登录身份
        /// </summary>
        private LoginAuthenticationMode FAuthentication;

        #endregion

        #region 构造函数、析构函数

        public ConnectionProfile()
        {
            // The initial supported-version flag comes from embedded data: any nonzero Int32 read
            // there means true.
            FIsSupportedVersion = Support.EmbeddedDataReader.ReadInt32(32) != 0;
            FDBVersion = String.Empty;
            // Set through the property, so the new detail is attached for change notifications
            // right away.
            Profile = NewProfile();
        }

        #endregion

        #region 公开方法

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            // Sub-models are initialized before the detail is attached, so the attachment sees a
            // prepared tree.
            Profile.InitializeSubModels();
            AttachSubPropertyChanged(Profile);
        }

        #endregion

        #region 属性

        /// <summary>
        /// 主键
        /// </summary>
        [XmlAttribute("AutoID")]
        public String Key
        {
            get { return FKey; }
            set
            {
                SetProperty<String>(ref FKey, value, nameof(Key));
            }
        }

        /// <summary>
        /// 是否为新增连接
        /// </summary>
        [XmlIgnore]
        public Boolean IsNew
        {
            get
            {
                // A null or empty key marks a profile not yet stored; GetDefaultEntity leaves Key
                // unset, so its result reports IsNew as true.
                return String.IsNullOrEmpty(FKey);
            }
        }

        /// <summary>
        /// 连接名
        /// </summary>
        [XmlAttribute("Name"), Description("NAME")]
        public String Name
        {
            get { return FName; }
            set
            {
                SetProperty<String>(ref FName, value, nameof(Name));
            }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        [XmlAttribute("User"), Description("USER")]
        public String User
        {
            get { return FUser; }
            set
            {
                Boolean isUserChanged = SetProperty<String>(ref FUser, value, nameof(User));
            }
        }

        /// <summary>
        /// 用户密码
        /// </summary>
        [XmlAttribute("Password"), Description("PASSWORD")]
        public String Password
        {
            get { return FPassword; }
            set
            {
                SetProperty<String>(ref FPassword, value, nameof(Password));
            }
        }

        /// <summary>
        /// 保存密码状态
        /// </summary>
        [XmlAttribute("SavePassword"), Description("SAVEPASSWORD")]
        public Boolean SavePassword
        {
            get { return FSavePassword; }
            set
            {
                SetProperty<Boolean>(ref FSavePassword, value, nameof(SavePassword));
            }
        }

        /// <summary>
        /// 数据库版本是否满足要求
        /// </summary>
        [XmlAttribute("IsSupportedVersion"), Description("IS_SUPPORTED_VERSION")]
        public Boolean IsSupportedVersion
        {
            get
            {
                return FIsSupportedVersion;
            }
            set
            {
                SetProperty<Boolean>(ref FIsSupportedVersion, value, nameof(IsSupportedVersion));
            }
        }

        /// <summary>
        /// 数据库版本
        /// </summary>
        [XmlAttribute("DBVersion"), Description("DB_VERSION")]
        public String DBVersion
        {
            get
            {
                return FDBVersion;
            }
            set
            {
                Boolean isDBVersionChanged = SetProperty<String>(ref FDBVersion, value, nameof(DBVersion));
            }
        }

        /// <summary>
        /// 连接细节
        /// </summary>
        [XmlElement("Profile"), Description("PROFILE")]
        public ConnectionDetail Profile
        {
            get { return FProfile; }
            set
            {
                // Same detach, store, attach order as in ConnectionDescription, so a replaced
                // detail stops forwarding its changes to this profile.
                DetachSubPropertyChanged(FProfile);
                Boolean isProfileChanged = SetProperty<ConnectionDetail>(ref FProfile, value, nameof(Profile));
                AttachSubPropertyChanged(FProfile);
            }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        [XmlAttribute("FileName")]
        public String FileName
        {
            get { return FFileName; }
            set
            {
                Boolean isFileNameChanged = SetProperty<String>(ref FFileName, value, nameof(FileName));
            }
        }

        /// <summary>
        /// 登录身份
        /// </summary>
        [XmlAttribute("Authentication"), Description("DBAPRIVILEGE")]
        public LoginAuthenticationMode Authentication
        {
            get { return FAuthentication; }
            set
            {
                SetProperty<LoginAuthenticationMode>(ref FAuthentication, value, nameof(Authentication));
            }
        }

        #endregion

        #region 公开方法

        /// <summary>
        /// 获取空的链接信息模型
        /// </summary>
        /// <param name="aConnName">连接名</param>
        /// <returns>连接信息模型</returns>
        public static ConnectionProfile GetDefaultEntity(String aConnName)
        {
            // Only Name is set here; the constructor still supplies the default detail tree, the
            // version flag and an empty DBVersion.
            return new ConnectionProfile()
            {
                Name = aConnName
            };
        }

        /// <summary>
        /// 以字符串形式返回其展示信息
        /// </summary>
        /// <returns>字符串形式的展示信息</returns>
        public override String ToString()
        {
            String tnsStr = String.Empty;

            // With no detail, only the user part is shown; for example, User "app" gives
            // "用户名：app；".
            if (FProfile != null)
            {
                tnsStr = FProfile.ToDisplayString();
            }
            return $"用户名：{User}；{tnsStr}";
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 新链接细节
        /// </summary>
        /// <returns>连接细节</returns>
        private static ConnectionDetail NewProfile()
        {
            // Builds the whole chain of detail, description, address and connect data, and adds a
            // FailoverMode to the data. The address and data set here replace the ones the
            // ConnectionDescription constructor had already created.
            return new ConnectionDetail()
            {
                Description = new ConnectionDescription()
                {
                    Address = new ConnectionAddress(),
                    Data = new ConnectData()
                    {
                        Mode = new FailoverMode(),
                    },
                },
            };
        }

        #endregion

        #region Object

        public override int GetHashCode()
        {
            // The hash reads no field of this instance, so it does not change when Key, Name or
            // User change.
            return Support.EmbeddedDataReader.ReadInt32(0);
        }

        public override Boolean Equals(Object obj)
        {
            // A null argument, or one that is not a ConnectionProfile, is never equal.
            if (obj == null) return false;

            ConnectionProfile conn = obj as ConnectionProfile;
            if (conn == null) return false;

            // Keys decide only when both are non-empty; if either is missing, the comparison falls
            // through to names.
            if (!String.IsNullOrEmpty(conn.Key))
            {
                if (!String.IsNullOrEmpty(Key))
                {
                    return conn.Key == Key;
                }
            }

            // Names decide only when both are non-empty. For example, keys "7" and empty with
            // names "Prod" and "Prod" give true without User being looked at.
            if (!String.IsNullOrEmpty(conn.Name))
            {
                if (!String.IsNullOrEmpty(Name))
                {
                    return conn.Name == Name;
                }
            }

            // This is the last resort when neither keys nor names can decide: the User values must
            // match (null matches null) and so must Authentication.
            if (User == conn.User)
            {
                return Authentication == conn.Authentication;
            }
            return false;
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 检查连接配置信息是否存在可能会导致连接出错的地方
        /// </summary>
        /// <returns>真：不存在；假：存在可能会导致连接出错的地方</returns>
        public Boolean IsFullFilled()
        {
            // 连接名不能为空
            if (String.IsNullOrEmpty(Name))
            {
                return false;
            }

            // 数据库帐户名称不能为空
            if (String.IsNullOrEmpty(User))
            {
                return false;
            }

            // 如果记录数据库密码，则数据库密码不能为空
            if (SavePassword)
            {
                if (String.IsNullOrEmpty(Password))
                {
                    return false;
                }
            }

            // Profile is dereferenced here, so a null Profile makes this throw. The detail's own
            // completeness check runs only after every field check has passed.
            if (!Profile.IsDetailComplete())
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
