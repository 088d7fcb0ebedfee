using System;
using System.ComponentModel.Composition.Hosting;
using System.Waf.Applications;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Business;
using Zallevio.Connection.Oracle;
using Zallevio.Infrastructure.Business;
using App.StrongName;

namespace Zallevio.Module.Common.Applications.ViewModels
{
  /// <summary>
  /// IM göz önünde bulundurularak oluşturulacak modüller için Base sınıf
  /// </summary>
  /// <typeparam name="TView">Pencere tipi</typeparam>
  public class BaseIMZallevioViewModel<TView> : BaseZallevioViewModel<TView> where TView : IView
  {
    private bool FIsIMEnabled;

    /// <summary>
    /// cTor
    /// </summary>
    /// <param name="aContainer">Konteyner</param>
    /// <param name="aView">Pencere tipi</param>
    public BaseIMZallevioViewModel(CompositionContainer aContainer, TView aView) : base(aContainer, aView)
    {
    }

    /// <summary>
    /// IM aktif mi
    /// </summary>
    public bool IsIMEnabled
    {
      get { return FIsIMEnabled; }
      set { SetProperty(ref FIsIMEnabled, value); }
    }

    /// <summary>
    /// REAL-TIME MODULE DATA
    /// </summary>
    protected override void InitRealTimePagaData()
    {
      base.InitRealTimePagaData();

      // This runs after the base initialization, so a dropped connection reaches the caller as an
      // exception instead of skipping the IM check silently.
      if (!IsConnected) throw new Exception(@"Connection is dropped.");

      try
      {
        // Only IMOracleException is caught: it is logged and shown, and IsIMEnabled keeps its
        // previous value (false on first load). Any other exception propagates.
        IsIMEnabled = ModuleDataHeper.CheckIMStatus(ConnectionNode.Model.Connection);
      }

      catch (IMOracleException ex)
      {
        Diagnostics2.ErrorReporter.Log(ex, ErrorCategory.Exception, ConnectionNode.Model.Connection.Name);
        MessageService.ShowError(ShellService.ShellView, ex.Message);
      }

    }

  }

}
