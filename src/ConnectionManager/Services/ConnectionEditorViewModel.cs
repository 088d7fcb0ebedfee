/*
 * Drives a modal editor for saved connections. It shows the service's connection list and keeps a
 * separate detail view model whose model is either a fresh default profile or a deep copy of the
 * selected list entry. It reuses the service's delete, save and connect commands. Service events
 * move the selection onto created or updated entries and close the window after a connect, and
 * closing the view drops those subscriptions and disposes the detail view model.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using System.Windows.Input;
using Zallevio.ConnectionManager.Applications.DataModels;
using Zallevio.ConnectionManager.Applications.Views;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.ConnectionManager.Business;
using Zallevio.Connection.Oracle;
using System.Diagnostics.CodeAnalysis;
using Zallevio.ConnectionManager.Applications.Properties;
using System.Windows;
using Zallevio.Interfaces;
using Licensing;
using System;

namespace ConnectionManager.Services
{
  [Export]
  internal class ConnectionEditorViewModel : ViewModel<IConnectionEditorView>
  {
    private readonly IMessageService messageService;
    private readonly ConnectionService connectionModelManager;
    private ConnectionDataModel selectedConnectionModel;
    private ConnectionSettingsViewModel detailViewModel;
    private ObservableCollection<ConnectionDataModel> connections;
    private ICommand deleteCommand;
    private ICommand saveCommand;
    private ICommand connectAndSaveCommand;
    private readonly ICommand newConnectionCommand;
    private const int MinPort = 99;
    /// <summary>
    /// The detail view model must exist before anything changes SelectedConnectionModel, because
    /// OnPropertyChanged writes into it; FillData then binds the list, events and commands from the
    /// same service instance.
    /// </summary>
    [ImportingConstructor]
    public ConnectionEditorViewModel(IConnectionEditorView view, IMessageService messageService, ConnectionService connectionModelManager):base(view)
    {
      this.messageService = messageService;
      this.connectionModelManager = connectionModelManager;

      this.ViewCore.Closed += this.ViewClosed;

      this.newConnectionCommand = new DelegateCommand(this.NewConnection);
      this.detailViewModel = new ConnectionSettingsViewModel(this.connectionModelManager);
      this.FillData();
    }

    private static readonly string ConnectionNamePrefix = Resources.ConnectionEditorViewModelConnectionPrefix;

    /// <summary>
    /// Undoes the event subscriptions made in the constructor and FillData so the service no longer
    /// calls into a closed editor.
    /// </summary>
    private void ViewClosed(object sender, System.EventArgs e)
    {
      this.DetailViewModel.Dispose();
      this.ViewCore.Closed -= this.ViewClosed;
      this.connectionModelManager.Connected -= this.ConnectedHandler;
      this.connectionModelManager.Created -= this.CreatedHandler;
      this.connectionModelManager.Updated -= this.UpdatedHandler;
    }

    private void FillData()
    {
      // The list is the service's own collection reference, so entries the service adds or removes
      // appear without reloading.
      ListConnnections = this.connectionModelManager.Connections;
      this.connectionModelManager.Connected += this.ConnectedHandler;
      this.connectionModelManager.Created += this.CreatedHandler;
      this.connectionModelManager.Updated += this.UpdatedHandler;

      DeleteCommand = this.connectionModelManager.DeleteCommand;
      SaveCommand = this.connectionModelManager.SaveCommand;
      ConnectAndSaveCommand = this.connectionModelManager.ConnectAndSaveCommand;
    }

    /// <summary>
    /// Created and updated events both route to ConnectionUpdated, which moves the selection onto
    /// the affected entry.
    /// </summary>
    private void UpdatedHandler(object sender, IConnectionDataModel e)
    {
      this.ConnectionUpdated(e);
    }

    private void CreatedHandler(object sender, IConnectionDataModel e)
    {
      this.ConnectionUpdated(e);
    }

    /// <summary>
    /// A successful connect ends editing by closing the dialog.
    /// </summary>
    private void ConnectedHandler(object sender, IConnectionDataModel e)
    {
      this.ViewCore.Close();
    }

    public ConnectionDataModel SelectedConnectionModel
    {
      get { return selectedConnectionModel; }
      set
      {
        this.SetProperty(ref selectedConnectionModel, value, nameof(SelectedConnectionModel));
      }
    }

    public ConnectionSettingsViewModel DetailViewModel
    {
      get { return detailViewModel; }
      set { this.SetProperty(ref detailViewModel, value, nameof(DetailViewModel)); }
    }

    public ObservableCollection<ConnectionDataModel> ListConnnections
    {
      get { return connections; }
      private set { this.SetProperty(ref connections, value, nameof(ListConnnections)); }
    }

    public ICommand DeleteCommand
    {
      get { return deleteCommand; }
      private set { this.deleteCommand = value; }
    }

    public ICommand SaveCommand
    {
      get { return saveCommand; }
      private set { this.saveCommand = value; }
    }

    public ICommand ConnectAndSaveCommand
    {
      get { return connectAndSaveCommand; }
      private set { this.connectAndSaveCommand = value; }
    }

    public ICommand NewConnectionCommand => newConnectionCommand;

    /// <summary>
    /// Bypasses SetProperty so the change notification is raised even when the selection is already
    /// null; OnPropertyChanged then builds a fresh default model for the detail view each time.
    /// </summary>
    private void NewConnection()
    {
      this.selectedConnectionModel = null;
      this.OnPropertyChanged(new PropertyChangedEventArgs(PropertyExpressions.CreatePropertyExpression(
                       () => this.SelectedConnectionModel)));
    }

    /// <summary>
    /// A null model starts a new connection through the same path as the command; otherwise the
    /// model must be a ConnectionDataModel or the cast throws.
    /// </summary>
    public bool EditConnection(object owner, IConnectionDataModel connectionModel)
    {
      if (connectionModel == null)
      {
        this.NewConnectionCommand.Execute(null);
      }
      else
      {
        this.SelectedConnectionModel = (ConnectionDataModel)connectionModel;
      }
      this.ViewCore.ShowDialog(owner);
      // ShowDialog blocks until the window closes; the returned flag is then read from
      // BinaryResourceReader and is true for any nonzero value.
      return BinaryResourceReader.ReadInt32(48) != 0;
    }

    /// <summary>
    /// Tries names built from the prefix and a counter, formatted by UnionConnectionNames, and
    /// returns the first one no existing connection uses. The counter's start, end and step come
    /// from BinaryResourceReader. If every candidate is taken, the last one tried is returned; if
    /// the loop never runs, the result is an empty string.
    /// </summary>
    private string NewName()
    {
      var name = string.Empty;
      // The query is lazy, so each Any call below re-scans the current list.
      var list = this.ListConnnections.Where(type => type.Connection.Name.StartsWith(ConnectionNamePrefix));
      for (int counter = BinaryResourceReader.ReadInt32(52); counter <= BinaryResourceReader.ReadInt32(60); counter += BinaryResourceReader.ReadInt32(56))
      {
        name = string.Format(Resources.UnionConnectionNames, ConnectionNamePrefix, counter);
        if (!list.Any(item => item.Connection.Name == name))
        {
          break;
        }
      }
      return name;
    }

    private ConnectionDataModel CreateNewDataModel()
    {
      return new ConnectionDataModel(ConnectionProfile.GetDefaultEntity(this.NewName()));
    }

    /// <summary>
    /// Reacts only to SelectedConnectionModel changes, after the base class has raised the event,
    /// so the detail view always holds a model.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      if (e.PropertyName == PropertyExpressions.CreatePropertyExpression(
                       () => this.SelectedConnectionModel))
      {
        if (this.SelectedConnectionModel == null)
        {
          // No selection means a new connection: the detail view gets a default profile with the
          // next free generated name.
          this.DetailViewModel.ConnectionModel = this.CreateNewDataModel();
        }
        else if (!this.SelectedConnectionModel.Equals(this.DetailViewModel.ConnectionModel))
        {
          // Equals against the detail model skips re-copying when it already holds this entry;
          // otherwise a copy is made so edits in the detail view do not change the list entry
          // directly.
          this.DetailViewModel.ConnectionModel = this.CreateCopyOfDataModel(this.SelectedConnectionModel);
        }
      }
    }

    /// <summary>
    /// DeepClone yields a separate object graph, and InitializeConnection is called on that clone
    /// before the detail view receives it.
    /// </summary>
    private ConnectionDataModel CreateCopyOfDataModel(IConnectionDataModel connectionModel)
    {
      ConnectionDataModel result = (ConnectionDataModel)Licensing.ObjectCloner.DeepClone<IConnectionDataModel>(connectionModel);
      result.InitializeConnection();
      return result;
    }

    /// <summary>
    /// The match is by reference, not Equals, and Single throws unless exactly one list entry is
    /// that same object, so these events must carry instances from the service's Connections
    /// collection.
    /// </summary>
    private void ConnectionUpdated(IConnectionDataModel connectionModel)
    {
      if(!connectionModel.Equals(this.SelectedConnectionModel))
      {
        this.SelectedConnectionModel = this.ListConnnections.Single(item => (object)item == (object)connectionModel);
      }
    }
  }
}
