namespace Zallevio.Module.Common.Applications.Controllers
{
	using Zallevio.Interfaces;
	using Zallevio.Infrastructure.Interface;
	using Zallevio.Module.Common.Applications.ViewModels;

	using System;
	using System.Waf.Applications;
	using System.ComponentModel.Composition.Hosting;

	using App.StrongName;

	public abstract class BaseModuleContentProvider<TViewModel>: IModuleContentProvider, IModuleController where TViewModel : ViewModel
	{
		protected readonly Lazy<CompositionContainer> FContainer;

		public BaseModuleContentProvider(Lazy<CompositionContainer> aContainer)
		{
			this.FContainer = aContainer;
		}

		#region Implementation of IModuleContentProvider

		public abstract string ModuleCaption
		{
			get;
		}

		public abstract ProductModule ModuleName
		{
			get;
		}

		public virtual IView InitializeView(IBaseNavigationNodeData aNavigationNodeData)
		{
			TViewModel viewModel = FContainer.Value.GetExportedValue<TViewModel>();
			(viewModel as INodeInitializer).Initialize(aNavigationNodeData);

			return viewModel.View as IView;
		}

		#endregion

		#region Implementation of IModuleController

		public virtual void Initialize()
        {
        }

		public virtual void Run()
        {
        }

        public virtual void Shutdown()
        {
        }
        #endregion
	}
}
