/*
 * Base class for the Oracle connection models, built on the WAF Model for change notification.
 * Derived models call AttachSubPropertyChanged on a child model so that the child's
 * PropertyChanged events are raised again by the parent, and call DetachSubPropertyChanged before
 * replacing that child so that the old one stops forwarding.
 */
namespace Zallevio.Connection.Oracle
{
    using System;
    using System.ComponentModel;
    using System.Waf.Foundation;

    [Serializable]
    public abstract class ConnectionContentModel : Model
    {
        #region 构造函数、析构函数

        /// <summary>
        /// 创建连接内容模型实例
        /// </summary>
        protected ConnectionContentModel()
        {

        }

        #endregion

        #region 保护方法

        /// <summary>
        /// 分离子模型属性改变事件
        /// </summary>
        /// <param name="aSubModel">子模型</param>
        protected void DetachSubPropertyChanged(INotifyPropertyChanged aSubModel)
        {
            // Null children are ignored, so a setter can detach or attach without first checking
            // whether a child exists.
            if (aSubModel != null)
            {
                aSubModel.PropertyChanged -= OnSubPropertyChanged;
            }
        }

        /// <summary>
        /// 绑定子模型属性改变事件
        /// </summary>
        /// <param name="aSubModel">子模型</param>
        protected void AttachSubPropertyChanged(INotifyPropertyChanged aSubModel)
        {
            if (aSubModel != null)
            {
                aSubModel.PropertyChanged += OnSubPropertyChanged;
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 子模型属性改变时，转发属性改变事件
        /// </summary>
        /// <param name="aObj">事件源</param>
        /// <param name="aEvent">事件参数</param>
        private void OnSubPropertyChanged(Object aObj, PropertyChangedEventArgs aEvent)
        {
            // The child's property name is passed on unchanged, so a listener on the parent sees
            // the child's property name rather than the name of the property that holds the child.
            RaisePropertyChanged(aEvent.PropertyName);
        }

        #endregion
    }
}
