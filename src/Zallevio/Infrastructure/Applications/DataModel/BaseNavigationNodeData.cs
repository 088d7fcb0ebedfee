using System;
using Zallevio.Infrastructure.Interface;
using System.Waf.Foundation;
using System.Waf.Applications;

namespace Zallevio.Infrastructure.Applications.DataModel
{
	/// <summary>
	/// 基础关系树的节点数据
	/// </summary>
	public class BaseNavigationNodeData : Model, ISubNavigationNodeData
	{
		private string caption;

		private string value;

		private NavigationNodeCommandType commandType;

		private bool ignoreChanged;

		private bool isWorking;

		private IConnectionNode connection;

		public BaseNavigationNodeData(DateTime aCreateTime, string aKay, string caption, string value, IConnectionNode aConnection)
		{
			this.CreateTime = aCreateTime;
			this.Key = aKay;
			this.Caption = caption;
			this.Value = value;
			this.Connection = aConnection;
		}

		/// <summary>
		/// 节点ID，标示该节点
		/// </summary>
		public string Key { get; private set; }

		/// <summary>
		/// 显示内容
		/// </summary>
		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				SetProperty(ref caption, value, "Caption");
			}
		}

		/// <summary>
		/// 实际值值
		/// </summary>
		public string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// 命令
		/// </summary>
		public NavigationNodeCommandType CommandType
		{
			get
			{
				return commandType;
			}
			set
			{
				SetProperty(ref commandType, value, "CommandType");
			}
		}

		/// <summary>
		/// 该节点的数据是否跟踪到了修改，TREE会根据该值和命令来确定是否提交保存或清除跟踪
		/// </summary>
		public bool HasChanged
		{
			get
			{
				return CommandType == NavigationNodeCommandType.UPDATE || CommandType == NavigationNodeCommandType.UNCHANGE ? true : false;
			}
		}

		/// <summary>
		/// 是否忽略修改跟踪（修改后的状态是否会变成UPDATE) 
		/// </summary>
		public bool IgnoreChanged
		{
			get
			{
				return ignoreChanged;
			}
			set
			{
				SetProperty(ref ignoreChanged, value, "IgnoreChanged");
			}
		}

		/// <summary>
		/// 节点被操作时，会将该栏位修改为true，操作完后被还原为FALSE。TREE可以通过该栏位来决定是否允许对该节点进行相关操作
		/// </summary>
		public bool IsWorking
		{
			get
			{
				return isWorking;
			}
			set
			{
				SetProperty(ref isWorking, value, "IsWorking");
			}
		}

		/// <summary>
		/// 数据库链接对象
		/// </summary>
		public IConnectionNode Connection
		{
			get
			{
				return this.connection;
			}
			private set
			{
				SetProperty(ref connection, value, "Connection");
			}
		}

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; private set; }

		/// <summary>
		/// 链接发生改变前
		/// </summary>
		public event ConnectionChangingEventHandler ConnectionChanging;

		public bool ChangeConnection(IConnectionNode newConnectionNode)
		{
			if (!RaiseConnectionChanging(newConnectionNode)) return false;

			bool isReed = this.CommandType == NavigationNodeCommandType.RED;

			IConnectionNode oldConnectionNode = this.Connection;

			this.Connection = newConnectionNode;

			//Raise Event 
			RaiseConnectionChanged(newConnectionNode, isReed, oldConnectionNode);

			return true;
		}

		/// <summary>
		/// Raises the connection changed.
		/// </summary>
		/// <param name="aNewConnect">The new connection.</param>
		/// <param name="aIsReed">if set to <c>true</c> [is reed].</param>
		/// <param name="aOldConnect">The old connection.</param>
		private void RaiseConnectionChanged(IConnectionNode aNewConnect, bool aIsReed, IConnectionNode aOldConnect)
		{
			ConnectionChanged?.Invoke(aOldConnect, aNewConnect);

			if (!aIsReed && aOldConnect != null)
			{
				//重新生成canceled的唯一ID，称不被commit直接删除掉了／
				CreateTime = System.DateTime.Now;

				Caption = Caption + "-Copy";
				var time = CreateTime;
				Key = time.ToString(Zallevio.Module.Common.Applications.LocalizedStrings.TimeStampLogFormatString);
				// the copy has no data folder of its own until it is saved, and is offered for saving
				Value = null;
				CommandType = NavigationNodeCommandType.UPDATE;
			}
		}

		/// <summary>
		/// Raises the connection changing.
		/// </summary>
		/// <param name="aNewConnect">The new connection.</param>
		private bool RaiseConnectionChanging(IConnectionNode aNewConnect)
		{
			return ConnectionChanging == null ? true : ConnectionChanging(aNewConnect);
		}

		/// <summary>
		/// 链接发生改变后
		/// </summary>
		public event ConnectionChangedEventHandler ConnectionChanged;

		/// <summary>
		/// 属性发生改变时间
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.PropertyName == "CommandType")
			{
				RaisePropertyChanged("HasChanged");
			}
		}
	}
}
