/*
 * Models the description part of an Oracle connection as two child models, an address and connect
 * data, and forwards their change notifications to itself. Each setter detaches the outgoing child
 * before storing the new one, and attaches the incoming child afterwards. AttachSubModels
 * re-attaches whichever pair is current. The class also builds display text, a formatted string of
 * the non-null parts, and a completeness check that needs both children set.
 */
namespace Zallevio.Connection.Oracle
{
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// 连接说明
    /// </summary>
    [Serializable]
    public class ConnectionDescription : ConnectionContentModel
    {
        #region 变量

        /// <summary>
        /// 地址
        /// </summary>
        private ConnectionAddress FAddress;

        /// <summary>
        /// 连接数据
        /// </summary>
        private ConnectData FData;

        #endregion

        #region 构造函数、析构函数

        /// <summary>
        /// Assigns through the setters rather than the fields, so both new children are attached
        /// for change notifications from the start.
        /// </summary>
        internal ConnectionDescription()
        {
            Address = new ConnectionAddress();
            Data = new ConnectData();
        }

        #endregion

        #region 内部方法

        internal void AttachSubModels()
        {
            AttachSubPropertyChanged(Address);
            AttachSubPropertyChanged(Data);
        }

        #endregion

        #region 属性

        /// <summary>
        /// 地址
        /// </summary>
        [XmlElement("Address"), Description("ADDRESS")]
        public ConnectionAddress Address
        {
            get { return FAddress; }
            set
            {
                // The old address is detached first so it stops forwarding changes here; the new
                // value is attached only after SetProperty has stored it.
                DetachSubPropertyChanged(FAddress);
                SetProperty<ConnectionAddress>(ref FAddress, value, nameof(Address));
                AttachSubPropertyChanged(FAddress);
            }
        }

        /// <summary>
        /// 连接数据
        /// </summary>
        [XmlElement("Connect_Data"), Description("CONNECT_DATA")]
        public ConnectData Data
        {
            get { return FData; }
            set
            {
                // Same detach, store, attach order as Address, applied to the connect data.
                DetachSubPropertyChanged(FData);
                SetProperty<ConnectData>(ref FData, value, nameof(Data));
                AttachSubPropertyChanged(FData);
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
            // Unlike ToString, this reads Address and Data without null checks, so both must be
            // set or a NullReferenceException follows.
            return $"地址：{Address.ToDisplayString()}；{Data.ToDisplayString()}";
        }

        /// <summary>
        /// 连接说明转换成字符串
        /// </summary>
        public override String ToString()
        {
            // Starts empty, so a description with neither part set yields an empty string; each
            // non-null part is appended in order, address first.
            String strValue = String.Empty;

            if (Address != null)
            {
                strValue += Support.ExpressionHelper.FormatProperty(() => Address);
            }
            if (Data != null)
            {
                strValue += Support.ExpressionHelper.FormatProperty(() => Data);
            }
            return strValue;
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 连接信息是否完整
        /// </summary>
        /// <returns>连接信息是否完整标志</returns>
        internal Boolean IsDescriptionComplete()
        {
            // The address check runs first and returns early, so Data is not examined when the
            // address is incomplete; both children are dereferenced.
            if (!Address.IsAddressComplete())
            {
                return false;
            }
            if (!Data.HasIdentifier())
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
