/*
 * Describes how an Oracle connection is specified, with Mode choosing between a structured
 * ConnectionDescription and a raw TNS string. The Description setter rewires change forwarding so
 * that edits inside the current description surface as PropertyChanged on this object.
 * InitializeSubModels also attaches the description's own sub-models. ToDisplayString,
 * ToFormatString and IsDetailComplete all branch on Mode, reading the description for
 * ConnectMode.TNS and the string for ConnectMode.Tns.
 */
namespace Zallevio.Connection.Oracle
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// 连接细节
    /// </summary>
    [Serializable]
    public class ConnectionDetail : ConnectionContentModel
    {
        #region 变量

        /// <summary>
        /// 连接说明
        /// </summary>
        private ConnectionDescription FDescription;

        /// <summary>
        /// 连接串
        /// </summary>
        private String FTNS;

        /// <summary>
        /// 服务器连接模式
        /// </summary>
        private ConnectMode FMode = (ConnectMode)Support.EmbeddedDataReader.ReadInt32(60);

        #endregion

        #region 构造函数、析构函数

        /// <summary>
        /// Assigning through the Description setter attaches change forwarding from construction
        /// onward.
        /// </summary>
        internal ConnectionDetail()
        {
            Description = new ConnectionDescription();
        }

        #endregion

        #region 内部方法

        internal void InitializeSubModels()
        {
            // The description's own sub-models are attached before forwarding from the description
            // itself is attached.
            Description.AttachSubModels();
            AttachSubPropertyChanged(Description);
        }

        #endregion

        #region 属性

        /// <summary>
        /// 连接说明
        /// </summary>
        [XmlElement("Description")]
        public ConnectionDescription Description
        {
            get { return FDescription; }
            set
            {
                // Detaching the old description before the field changes stops a replaced
                // description from raising events here; when the same instance is assigned again,
                // the detach followed by the attach leaves exactly one subscription.
                DetachSubPropertyChanged(FDescription);
                SetProperty<ConnectionDescription>(ref FDescription, value, nameof(Description));
                AttachSubPropertyChanged(Description);
            }
        }

        /// <summary>
        /// 服务器连接模式
        /// </summary>
        [XmlElement("Mode")]
        public ConnectMode Mode
        {
            get { return FMode; }
            set
            {
                SetProperty<ConnectMode>(ref FMode, value, nameof(Mode));
            }
        }

        /// <summary>
        /// 连接串
        /// </summary>
        [XmlAttribute("TNS")]
        public String TNS
        {
            get { return FTNS; }
            set
            {
                Boolean isTNSChanged = SetProperty<String>(ref FTNS, value, nameof(TNS));
            }
        }

        #endregion

        #region 公开方法

        /// <summary>
        /// 获取展示信息
        /// </summary>
        /// <returns>展示信息</returns>
        public String ToDisplayString()
        {
            // In ConnectMode.TNS the label comes from the description; every other mode returns
            // the raw TNS string, which may be null.
            if (Mode == ConnectMode.TNS)
            {
                return FDescription.ToDisplayString();
            }
            else
            {
                return TNS;
            }
        }

        public String ToFormatString()
        {
            String strTnsInfo = String.Empty;

            // Unlike ToDisplayString, only ConnectMode.Tns returns the TNS string; any other mode,
            // or TNS mode with no description, yields an empty string.
            if (Mode == ConnectMode.TNS)
            {
                if (Description != null)
                {
                    strTnsInfo += Support.ExpressionHelper.FormatProperty(() => Description);
                }
            }
            else if (Mode == ConnectMode.Tns)
            {
                strTnsInfo += TNS;
            }
            return strTnsInfo;
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 连接信息是否完整
        /// </summary>
        /// <returns>连接信息是否完整标志</returns>
        internal Boolean IsDetailComplete()
        {
            // 当服务器模式为TNS时，TNS字符串不能为空
            if (Mode == ConnectMode.Tns)
            {
                // In ConnectMode.Tns a null or empty TNS string makes the detail incomplete.
                if (String.IsNullOrEmpty(TNS))
                {
                    return false;
                }
            }

            // 连接信息不完整
            if (Mode == ConnectMode.TNS)
            {
                // In ConnectMode.TNS completeness is decided by the description; any mode other
                // than these two is reported complete.
                if (!Description.IsDescriptionComplete())
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
