namespace Zallevio.Module.Common.Applications.Service
{
	using System;
	using System.IO;
	using System.Waf.Applications;
	using System.ComponentModel.Composition;

	using Zallevio.Interfaces;
	using Zallevio.Infrastructure.Interface;

	using App.StrongName;


	[Export(typeof(ILayoutRestorer))]
	public class LayoutRestorer : ILayoutRestorer
	{
		private readonly Lazy<IShellService> FShellService;

		[ImportingConstructor]
		public LayoutRestorer(Lazy<IShellService> aShellSvr)
		{
			this.FShellService = aShellSvr;
		}

		public void RestoreLayout()
		{
			var files = Directory.GetFiles(DefaultValueHolder.CTempBackup);
			if (!CollectionHelper.IsNullOrEmpty(files))
			{
				Array.ForEach(files, file => File.Delete(file));
			}

			ViewModel viewModel = ((System.Waf.Applications.IView)this.FShellService.Value.ContentView).GetViewModel();
			if (viewModel != null && viewModel is IRestoreLayout)
			{
				(viewModel as IRestoreLayout).RestoreLayout();
			}
		}
	}
}
