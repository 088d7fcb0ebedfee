/*
 * Exposes this module's lifecycle to MEF as an IModuleController and forwards Initialize, Run and
 * Shutdown unchanged to one injected ConnectionManagementViewModel, which holds all the working
 * state.
 */
using System.ComponentModel.Composition;
using System.Waf.Applications;

namespace ConnectionManager.Services
{
	/// <summary>
	/// Lớp IModuleController cho module Zallevio.ConnectionManager.
	/// </summary>
	[Export(typeof(IModuleController))]
	internal class ModuleController : IModuleController
	{
		#region Variables
		
		private readonly ConnectionManagementViewModel connectionManagementViewModel;

		#endregion Variables

		#region Constants
		
		#endregion Constants
		
		#region Constructors

		/// <summary>
		/// MEF must build the controller through this constructor, taking the view model from the
		/// container rather than creating it here.
		/// </summary>
		[ImportingConstructor]
		public ModuleController(ConnectionManagementViewModel connectionManagementViewModel) {
			this.connectionManagementViewModel = connectionManagementViewModel;
		}

		#endregion Constructors
		
		#region Initialize

		public void Initialize() {
			// Any setup order is decided inside the view model, not here.
			connectionManagementViewModel.Initialize();
		}

		public void Run() {
			connectionManagementViewModel.Run();
		}

		public void Shutdown() {
			connectionManagementViewModel.Shutdown();
		}

		#endregion Initialize
	}
}
