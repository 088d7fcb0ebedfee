/*
 * Shows the support bundle by creating a new SupportBundleViewModel from a MEF ExportFactory on
 * every call and passing it the owner, so no view model is reused; the NonShared policy also gives
 * each importer its own service instance.
 */
using System.ComponentModel.Composition;
using Zallevio.Interfaces;

namespace App.Resources
{
    [Export(typeof(ISupportBundleService))]

    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class SupportBundleService : ISupportBundleService
    {
        #region Fields

        private readonly ExportFactory<SupportBundleViewModel> supportBundleViewModel;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public SupportBundleService(ExportFactory<SupportBundleViewModel> aSupportBundleViewModel)
        {
            supportBundleViewModel = aSupportBundleViewModel; 
        }

        #endregion

        public void ShowSupportBundle(object aOwner)
        {
            var wp = supportBundleViewModel.CreateExport().Value;
            wp.ShowSupportBundle(aOwner);
        }
    }
}
