/*
 * Shows a license dialog and, when the user confirms it with the warning switched off, writes that
 * choice to the license options and saves them.
 */
namespace App.StrongName
{

  using System.ComponentModel.Composition;
  using Zallevio.Module.Common.Applications.Views;
  using Zallevio.Infrastructure.Interface;
  using System.Waf.Applications;

  /// <summary>
  /// NonShared gives each import its own instance, so the warning flag starts fresh each time.
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  internal class AwrLicenseViewModel : ViewModel<IAWRLicenseView>
  { 
    private readonly OracleLicenseOptionService FGeneralOptionService;

    private bool FShowAWRLicenseWarning;

    [ImportingConstructor]
    internal AwrLicenseViewModel(IAWRLicenseView view, OracleLicenseOptionService generalOptionService)
      : base(view)
    {
      FGeneralOptionService = generalOptionService;
      FShowAWRLicenseWarning = true;
    }

    public bool ShowAWRLicenseWarning
    {
      get { return FShowAWRLicenseWarning; }
      set { SetProperty<bool>(ref FShowAWRLicenseWarning, value); }
    }

    public bool ShowLicenseDialog(object owner)
    {
      bool result = this.ViewCore.ShowDialog(owner);

      if (result)
      {
        // Only a false value is stored, so confirming with the warning left on writes and saves
        // nothing.
        if (!FShowAWRLicenseWarning)
        {
          FGeneralOptionService.Options.ShowAWRLicenseWarning = FShowAWRLicenseWarning;
          FGeneralOptionService.Save();
        }
      }

      return result;
    }

  }

}
