/*
 * Holds the host, port and protocol of an Oracle connection address, and raises PropertyChanged
 * through the base model's SetProperty whenever a value actually changes. ToDisplayString builds a
 * Chinese label from Host and Port, ToString joins formatted entries for whichever fields are set,
 * and IsAddressComplete lets code in the same assembly check that all three are present. Protocol
 * starts from an embedded string value, while Host and Port start null.
 */
namespace Zallevio.Connection.Oracle
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// 连接说明-地址
    /// </summary>
    [Serializable]
    public class ConnectionAddress : ConnectionContentModel
    {
        #region 变量

        /// <summary>
        /// 端口
        /// </summary>
        private Int32? FPort;

        /// <summary>
        /// 数据库服务器主机名
        /// </summary>
        private String FHost;

        /// <summary>
        /// 通信协议
        /// </summary>
        private String FProtocol = Support.EmbeddedStrings.ReadString(328);

        #endregion

        #region 构造函数、析构函数

        public ConnectionAddress()
        {
        }

        #endregion

        #region 属性

        /// <summary>
        /// 端口
        /// </summary>
        [XmlElement("Port", IsNullable = true), Description("PORT")]
        public Int32? Port
        {
            get { return FPort; }
            set
            {
                // SetProperty stores the value and raises PropertyChanged only when it differs
                // from the current one; a null port is serialized as an explicit nil element.
                SetProperty<Int32?>(ref FPort, value, nameof(Port));
            }
        }

        /// <summary>
        /// 数据库服务器主机名
        /// </summary>
        [XmlAttribute("Host"), Description("HOST")]
        public String Host
        {
            get { return FHost; }
            set
            {
                Boolean isHostChanged = SetProperty<String>(ref FHost, value, nameof(Host));
            }
        }

        /// <summary>
        /// 通信协议
        /// </summary>
        [XmlAttribute("Protocol"), Description("PROTOCOL")]
        public String Protocol
        {
            get { return FProtocol; }
            set
            {
                Boolean isProtocolChanged = SetProperty<String>(ref FProtocol, value, nameof(Protocol));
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
            // With both values set, the label shows the stored port, e.g. Host "db1" and Port 1521
            // give "主机名：db1；端口：1521".
            if (!String.IsNullOrEmpty(Host) && Port.HasValue)
            {
                return $"主机名：{Host}；端口：{Port.Value}";
            }
            else if (!String.IsNullOrEmpty(Host))
            {
                // A host without a port falls back to an integer read from embedded data; with a
                // null or empty Host the result is empty even if a port is set.
                return $"主机名：{Host}；端口：{Support.EmbeddedDataReader.ReadInt32(84)}";
            }
            return String.Empty;
        }

        /// <summary>
        /// 连接说明-地址转换成字符串
        /// </summary>
        public override String ToString()
        {
            String strValue = String.Empty;

            // Each set field appends one formatted entry in the fixed order Port, Host, Protocol,
            // with nothing inserted between entries, so an instance with none set yields an empty
            // string.
            if (FPort.HasValue)
            {
                strValue += Support.ExpressionHelper.FormatProperty(() => Port);
            }
            if (!String.IsNullOrEmpty(FHost))
            {
                strValue += Support.ExpressionHelper.FormatProperty(() => Host);
            }
            if (!String.IsNullOrEmpty(FProtocol))
            {
                strValue += Support.ExpressionHelper.FormatProperty(() => Protocol);
            }
            return strValue;
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 连接信息是否完整
        /// </summary>
        /// <returns>连接信息是否完整标志</returns>
        internal Boolean IsAddressComplete()
        {
            // A missing port, or a null or empty host or protocol, makes the address incomplete.
            if (!Port.HasValue)
            {
                return false;
            }
            if (String.IsNullOrEmpty(Host))
            {
                return false;
            }
            if (String.IsNullOrEmpty(Protocol))
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
