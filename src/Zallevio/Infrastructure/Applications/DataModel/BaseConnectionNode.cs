/*
 * Wraps one connection data model as a tree node with selection state, and forwards Connect and
 * Disconnect to delegates supplied at construction. IsConnected is read from the model's status
 * and re-announced whenever the model raises StatusChanged. The node also hosts one content view:
 * CloseContent asks that view's model to close, and CanCloseCurrentPage lets it veto closing.
 */
using System;
using Zallevio.Infrastructure.Interface;
using System.Waf.Foundation;
using Zallevio.Interfaces;
using System.Waf.Applications;

namespace Zallevio.Infrastructure.Applications.DataModel
{
	using Zallevio.ConnectionManager.Interfaces;

	/// <summary>
	/// 基础数据库连接节点
	/// </summary>
	public class BaseConnectionNode : Model, IConnectionNode
	{
		private bool isSelected;

		private IConnectionDataModel model;

		private Action<IConnectionDataModel> connect;

		private Action<IConnectionDataModel> disconnect;

		private object contentView;

		/// <summary>
		/// With this constructor Model stays null until it is set internally, so IsConnected must
		/// not be read before then.
		/// </summary>
		public BaseConnectionNode(Action<IConnectionDataModel> aConnect, Action<IConnectionDataModel> aDisconnect)
		{
			this.connect = aConnect;
			this.disconnect = aDisconnect;
		}

		public BaseConnectionNode(Action<IConnectionDataModel> aConnect, Action<IConnectionDataModel> aDisconnect, IConnectionDataModel aModel)
			: this(aConnect, aDisconnect)
		{
			this.Model = aModel;
		}

		/// <summary>
		/// 是否被选中
		/// </summary>
		public bool IsSelected
		{
			get { return isSelected; }
			set { SetProperty(ref isSelected, value, "IsSelected"); }
		}

		/// <summary>
		/// 连接对象
		/// </summary>
		public IConnectionDataModel Model
		{
			get { return model; }
			internal set
			{
				// The assigned model must not be null, because its StatusChanged event is
				// subscribed right after it is stored.
				SetProperty(ref model, value, "Model");

				//状态发生改变
				model.StatusChanged += new EventHandler<PropertyChangeWithValueEventArgs<ConnectionStatus>>(
				delegate
				{
					RaisePropertyChanged("IsConnected");
				});
			}
		}

		public void Connect()
		{
			// A null delegate makes Connect a silent no-op; Disconnect behaves the same way.
			if (connect != null)
				connect(this.Model);
		}

		public void Disconnect()
		{
			if (disconnect != null)
				disconnect(this.Model);
		}

		/// <summary>
		/// 获得是否已链接
		/// </summary>
		public bool IsConnected
		{
			get
			{
				//通过数据库连接的状态来确定数据库是否已经连接。
				return this.Model.Status == ConnectionStatus.Connected;
			}
		}

		public object ContentView
		{
			get
			{
				return contentView;
			}
			private set
			{
				if (contentView != value)
				{
					SetProperty(ref contentView, value, "ContentView");
				}
			}
		}

		public virtual void ShowContent(object aView)
		{
			this.ContentView = aView;
		}

		public virtual void CloseContent()
		{
			// HiddenContent reads ContentView, so it has to run before ContentView is cleared.
			HiddenContent();

			this.ContentView = null;
		}

		/// <summary>
		/// Contents the hidden.
		/// </summary>
		private void HiddenContent()
		{
			var view = ContentView as IView;
			if (view == null) return;

			var viewModel = ViewHelper.GetViewModel(view);
			if (viewModel != null && viewModel is INotifyClosePage)
				((INotifyClosePage)viewModel).Close();
		}

		/// <summary>
		/// 执行是否可以关闭页面
		/// </summary>
		public virtual bool CanCloseCurrentPage()
		{
			var view = ContentView as IView;

			if (view == null) return true;

			var viewModel = ViewHelper.GetViewModel(view);
			if (viewModel != null)
			{
				//预览 关闭了前置窗口
				//执行是否可以关闭的动作
				if (viewModel is INotifyClosePage)
				{
					// The preview hook runs only when CanClose returns true, so a vetoed close
					// leaves no side effects.
					var result = ((INotifyClosePage)viewModel).CanClose();

					if (result)
					{
						OnPreviewCurrentPageClose(viewModel);
					}
					return result;
				}

			}

			//默认情况下发挥可关闭页面
			return true;
		}

		/// <summary>
		/// Subclasses override this to act just before an approved page close.
		/// </summary>
		protected virtual void OnPreviewCurrentPageClose(ViewModel aViewModel) { }
	}
}
