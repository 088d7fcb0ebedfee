namespace Zallevio.Module.Common.Applications.Controllers
{
	using System;
	using System.Collections.Generic;
	using System.Waf.Applications;
	using System.ComponentModel.Composition.Hosting;

	using Zallevio.Interfaces;
	using Zallevio.Infrastructure.Interface;

	using Zallevio.Common.Business.DataIsolate;
	using Zallevio.Infrastructure.Applications.DataModel;

	using App.StrongName;

	public abstract class BaseIsolatedModuleContentProvider<TDataIsolator, TViewModel> : BaseModuleContentProvider<TViewModel>, IMultipleSessionModuleContentProvider, IModuleContentProvider where TDataIsolator : IModuleDataIsolator where TViewModel : System.Waf.Applications.ViewModel
	{
		public BaseIsolatedModuleContentProvider(Lazy<CompositionContainer> aContainer)
			: base(aContainer)
		{
		}

		#region properties & fields

		private System.Waf.Applications.Services.IMessageService FMessageService
		{
			get { return this.FContainer.Value.GetExportedValue<System.Waf.Applications.Services.IMessageService>(); }
		}

		private IShellService FShellService
		{
			get { return this.FContainer.Value.GetExportedValue<IShellService>(); }
		}

		#endregion

		#region Implementation of IMultipleSessionModuleContentProvider

		public abstract string SessionCaption { get; }

		public virtual Action<ISubNavigationNodeData, IConnectionNode> SessionRenameHandler
		{
			get { return this.RenameNavigationNode; }
		}

		public virtual Func<ISubNavigationNodeData, IConnectionNode, bool?> SessionDeleteHandler
		{
			get { return this.DeleteNavigationNode; }
		}

		protected void RenameNavigationNode(ISubNavigationNodeData nodeData, IConnectionNode aConnectionNode)
		{
			if (string.IsNullOrEmpty(nodeData.Caption) == true)
			{
				this.FMessageService.ShowError(LocalizedStrings.Navigation_Caption_Rename_Empty_Warning);
				return;
			}

			var dataIsolator = (TDataIsolator)Activator.CreateInstance(typeof(TDataIsolator), new object[] { aConnectionNode.Model.Connection.Key });
			string strDataPath = nodeData.Key;
			if (dataIsolator.Exist(strDataPath) == true)
			{
				dataIsolator.UpdateDisplayName(nodeData.Key, nodeData.Caption);
			}
		}

		private bool? DeleteNavigationNode(ISubNavigationNodeData aNodeData, IConnectionNode aConnectionNode)
		{
			try
			{
				if (aConnectionNode == null)
				{
					return false;
				}

				var dataIsolator = (TDataIsolator)Activator.CreateInstance(typeof(TDataIsolator), new object[] { aConnectionNode.Model.Connection.Key });
				{
					string strDataPath = aNodeData.Key;
					if (dataIsolator.Exist(strDataPath) == true)
					{
						dataIsolator.Delete(strDataPath);
					}
				}
			}
			catch (Exception ex)
			{
				Diagnostics2.ErrorReporter.LogError(ex, ErrorCategory.Delete, aConnectionNode.Model.Connection.Name);
				this.FMessageService.ShowError(FShellService.ShellView, ex.Message);
			}

			return true;
		}

		public virtual IList<ISubNavigationNodeData> BuildNavigationNodeList(IConnectionNode aConnectionNode)
		{
			List<ISubNavigationNodeData> navigationNodeDataList = new List<ISubNavigationNodeData>();

			var dataIsolator = (TDataIsolator)Activator.CreateInstance(typeof(TDataIsolator), new object[] { aConnectionNode.Model.Connection.Key });
			var indexes = dataIsolator.LoadAllIndexes();
			foreach (var info in indexes)
			{
				BaseNavigationNodeData indexItem = new BaseNavigationNodeData(info.CreateTime, info.Key, info.DisplayName, info.DataPath, aConnectionNode);
				indexItem.CommandType = NavigationNodeCommandType.SelfCommand;

				navigationNodeDataList.Add(indexItem);
			}

			return navigationNodeDataList;
		}

		public ISubNavigationNodeData CreateNavigationData(string aCaption, IConnectionNode aConnectionNode)
		{
			DateTime now = DateTime.Now;
			return new BaseNavigationNodeData(now, now.ToString(LocalizedStrings.TimeStampLogFormatString), aCaption, null, aConnectionNode)
			{
				CommandType = NavigationNodeCommandType.Analysis
			};

		}

		#endregion
	}
}
