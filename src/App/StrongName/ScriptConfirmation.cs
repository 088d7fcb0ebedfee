namespace App.StrongName
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;

	using Zallevio.Module.Common.Interface;
	using Zallevio.Module.Common.Applications.ViewModels;

	using Zallevio.Infrastructure.Interface;

	[Export(typeof(IScriptConfirmation))]
	class ScriptConfirmation : IScriptConfirmation
	{
		#region constructors and destructor

		private readonly ExportFactory<ScriptConfirmationViewModel> ScriptConfirmationViewModelFactory;

		[ImportingConstructor]
		public ScriptConfirmation(ExportFactory<ScriptConfirmationViewModel> aScriptConfirmationViewModelFactory)
		{
			this.ScriptConfirmationViewModelFactory = aScriptConfirmationViewModelFactory;
		}

		#endregion


		public ScriptResult Show(object owner, IConnectionNode Connection, List<SQLScript> aScripts, bool allowExecute = true)
		{
			return this.ScriptConfirmationViewModelFactory.CreateExport().Value.Show(owner, Connection, aScripts, allowExecute);
		}
	}
}
