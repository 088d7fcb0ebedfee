using System.ComponentModel;
using System.ComponentModel.Composition.Hosting;
using System.Waf.Applications;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.Module.Common.Applications.ViewModels
{
  /// <summary>
  /// A module page that edits a data model: a change of the data model while the page works for the user marks the
  /// page's navigation node as changed (unless the node ignores changes), so that the page can be saved; the page's own
  /// settings (options, licence, schema of the connection) leave an unedited session as it is.
  /// </summary>
  /// <typeparam name="TView">View</typeparam>
  /// <typeparam name="TDataModel">The page's data</typeparam>
  public abstract class BaseZallevioViewModelWithDataModel<TView, TDataModel> : BaseZallevioViewModel<TView>
    where TView : IView
    where TDataModel : class, INotifyPropertyChanged
  {
    private TDataModel FDataModel;

    public BaseZallevioViewModelWithDataModel(CompositionContainer aContainer, TView aView) : base(aContainer, aView)
    {
    }

    public TDataModel DataModel
    {
      get { return FDataModel; }
      protected set
      {
        if (FDataModel != null) FDataModel.PropertyChanged -= DataModel_PropertyChanged;
        SetProperty(ref FDataModel, value);
        if (FDataModel != null) FDataModel.PropertyChanged += DataModel_PropertyChanged;
      }
    }

    private void DataModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnDataModel_PropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// A property of the data model changed.
    /// </summary>
    protected virtual void OnDataModel_PropertyChanged(string aPropertyName)
    {
      if (FNavigationNodeData != null && !FNavigationNodeData.IgnoreChanged && IsWorking)
      {
        FNavigationNodeData.CommandType = NavigationNodeCommandType.Updated;
      }
    }
  }
}
