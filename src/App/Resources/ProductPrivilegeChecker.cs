using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Waf.Applications;
using Zallevio.Connection.Oracle;
using Zallevio.Infrastructure.Business.Privileges;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;

namespace App.Resources
{
	/// <summary>
	/// The connection privileges service.
	/// </summary>
	[Export]
	[Export(typeof(IPrivilegesController))]
	internal class ProductPrivilegeChecker : IPrivilegesController
	{
		IShellService shellService;

		/// <summary>
		/// The composition container.
		/// </summary>
		private Lazy<CompositionContainer> compositionContainer;

		/// <summary>
		/// The view model factory.
		/// </summary>
		readonly private ExportFactory<PrivilegesReportViewModel> viewModelFactory;
		
		/// <summary>
		/// The view model.
		/// </summary>
		private PrivilegesReportViewModel viewModel;

		/// <summary>
		/// The connection.
		/// </summary>
		private ConnectionProfile connection;

		/// <summary>
		/// The general option service.
		/// </summary>
		private readonly Lazy<IGeneralOptionService> generalOptionService;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProductPrivilegeChecker"/> class.
		/// </summary>
		/// <param name="aShellService">
		/// The shell service.
		/// </param>
		/// <param name="generalOptionService">
		/// The general option service.
		/// </param>
		/// <param name="viewModelFactory">
		/// The view model factory.
		/// </param>
		/// <param name="compositionContainer">
		/// The composition container.
		/// </param>
		[ImportingConstructor]
		public ProductPrivilegeChecker(IShellService aShellService, Lazy<IGeneralOptionService> generalOptionService, ExportFactory<PrivilegesReportViewModel> viewModelFactory, Lazy<CompositionContainer> compositionContainer)
		{
			this.shellService = aShellService;
			this.generalOptionService = generalOptionService;
			this.viewModelFactory = viewModelFactory;
			this.compositionContainer = compositionContainer;
		}

		/// <summary>
		/// Checks the product privileges.
		/// </summary>
		/// <param name="aConnection">
		/// The connection.
		/// </param>
		/// <returns>Has all Privileges</returns>
		public bool CheckProductPrivileges(ConnectionProfile aConnection)
		{
			// Kept so the refresh command in the dialog re-checks against the same connection.
			this.connection = aConnection;

			List<FunctionPrivileges> missingPrivileges;
			List<string> grantScripts;

			// Only the missing list decides the result here.
			CheckMissingPrivileges(aConnection, out missingPrivileges, out grantScripts);


			// True when no module reports a missing privilege, including when no module is
			// exported at all.
			return CollectionHelper.IsNullOrEmpty(missingPrivileges);
		}


		/// <summary>
		/// 检查Privileges
		/// </summary>
		/// <param name="aConnection">Database link</param>
		/// <param name="aIsShowNextTimeOptionVisible">是否可以显示隐藏选项</param>
		public void ShowProductMissingPrivileges(ConnectionProfile aConnection, bool aIsShowNextTimeOptionVisible)
		{
			// The dialog's refresh command reads this field, so it must be set before the check
			// and dialog below.
			this.connection = aConnection;

			List<FunctionPrivileges> missingPrivileges;
			List<string> grantScripts;

			CheckMissingPrivileges(aConnection, out missingPrivileges, out grantScripts);

			ShowMissingPrivileges(aConnection, missingPrivileges, grantScripts, aIsShowNextTimeOptionVisible);
		}

		/// <summary>
		/// Shows the missing privileges.
		/// </summary>
		/// <param name="aConnection">The connection.</param>
		/// <param name="aMissingPrivileges">The missing privileges.</param>
		/// <param name="aGrantScript">The grant script.</param>
		/// <param name="aIsShowNextTimeOptionVisible">if set to <c>true</c> [is show next time option visible].</param>
		public void ShowMissingPrivileges(ConnectionProfile aConnection, List<FunctionPrivileges> aMissingPrivileges, List<string> aGrantScript, bool aIsShowNextTimeOptionVisible)
		{
			this.connection = aConnection;

			// No dialog is created or shown when nothing is missing.
			if (!CollectionHelper.IsNullOrEmpty(aMissingPrivileges))
			{
				//Create view model.
				viewModel = this.viewModelFactory.CreateExport().Value;
				viewModel.MissingPrivileges = aMissingPrivileges;
				viewModel.GrantScript = aGrantScript;
				// Each refresh re-queries the database through the connection stored in this call.
				viewModel.CheckPrivilegeCommand = new DelegateCommand(CheckPrivilegeCommandExecuted);

				//Show the missing privileges window. 
				if (viewModel.ShowDialog(shellService.ShellView, aIsShowNextTimeOptionVisible))
				{
					//Save check privilege user option.
					if (!viewModel.CheckPrivilegesWhenConnect)
					{
						// Only an opt-out is persisted, and only when the dialog returns true;
						// otherwise the saved option is left unchanged.
						generalOptionService.Value.SaveCheckPrivilegesWhenConnectOption(false);
					}
				}
			}
		}

		/// <summary>
		/// Checks the missing privileges.
		/// </summary>
		/// <param name="aConnection">The connection.</param>
		/// <param name="aMissingPrivileges">The missing privileges.</param>
		/// <param name="aGrantScripts">The grant scripts.</param>
		private void CheckMissingPrivileges(ConnectionProfile aConnection, out List<FunctionPrivileges> aMissingPrivileges, out List<string> aGrantScripts)
		{
			// Built once and shared by every module, so all modules check the same snapshot of the
			// user's privileges.
			var userOwnedPrivileges = new UserOwnedPrivileges(aConnection);

			CheckMissingPrivileges(aConnection.User, userOwnedPrivileges, out aMissingPrivileges, out aGrantScripts);
		}

		/// <summary>
		/// Checks the missing privileges.
		/// </summary>
		/// <param name="aUser">The user.</param>
		/// <param name="aUserPrivileges">The user privileges.</param>
		/// <param name="aMissingPrivileges">The missing privileges.</param>
		/// <param name="aGrantScripts">The grant scripts.</param>
		private void CheckMissingPrivileges(string aUser, UserOwnedPrivileges aUserPrivileges, out List<FunctionPrivileges> aMissingPrivileges, out List<string> aGrantScripts)
		{
			// Fresh lists on every call, so callers get empty lists rather than null when no
			// module is exported.
			aMissingPrivileges = new List<FunctionPrivileges>();
			aGrantScripts = new List<string>();

			// Every IModulePrivilegesService export in the container contributes; the results
			// follow the order in which the container returns them.
			foreach (IModulePrivilegesService privilegesInfo in this.compositionContainer.Value.GetExportedValues<IModulePrivilegesService>())
			{
				List<FunctionPrivileges> missingPrivileges;
				List<string> grantScripts;

				privilegesInfo.CheckPrivileges(aUser, aUserPrivileges.SelectObjectPrivileges, aUserPrivileges.SystemPrivileges, out missingPrivileges, out grantScripts);

				// Missing privileges are appended as reported, so the same entry from two modules
				// appears twice.
				aMissingPrivileges.AddRange(missingPrivileges);

				foreach (string script in grantScripts)
				{
					// Scripts are de-duplicated, keeping the first occurrence: [s1, s2] then [s2,
					// s3] gives [s1, s2, s3]. Each Contains call scans the whole list.
					if (!aGrantScripts.Contains(script))
					{
						aGrantScripts.Add(script);
					}
				}
			}
		}

		/// <summary>
		/// Checks the privilege command executed.
		/// </summary>
		private void CheckPrivilegeCommandExecuted()
		{
			List<FunctionPrivileges> missingPrivileges;
			List<string> grantScripts;

			// Refresh.
			CheckMissingPrivileges(this.connection, out missingPrivileges, out grantScripts);
			// Updates the view model from the most recent ShowMissingPrivileges call with the new
			// results.
			viewModel.MissingPrivileges = missingPrivileges;
			viewModel.GrantScript = grantScripts;
		}
	}
}
