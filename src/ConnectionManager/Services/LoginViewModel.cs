/*
 * Shows a modal login dialog for one connection model and closes it once the service reports a
 * successful connect. Service events are subscribed when the dialog is shown and dropped when it
 * closes, and a connect failure reopens the dialog if it is hidden. Property changes on the model
 * make the service refresh its commands. A shortcut closes the dialog and then hands the
 * connection key to a caller-supplied callback.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using System.Windows.Threading;
using System.Windows;
using Zallevio.ConnectionManager.Applications.Properties;
using Zallevio.ConnectionManager.Applications.Views;
using Zallevio.ConnectionManager.Business;
using System.Security.Cryptography;
using Zallevio.ConnectionManager.Applications.DataModels;
using Zallevio.ConnectionManager.Interfaces;

namespace ConnectionManager.Services
{
  /// <summary>
  /// NonShared gives each import its own instance, so the subscriptions and stored owner belong to
  /// one login dialog.
  /// </summary>
  [PartCreationPolicy(CreationPolicy.NonShared), Export]
  internal class LoginViewModel : ViewModel<ILoginView>
  {
    private ConnectionService connectionModelManager;

    private object mainViewCore;

    private ConnectionDataModel connectionModel;

    private readonly DelegateCommand connectAndSaveCommand;

    private readonly DelegateCommand showConnectionManagerCommand;

    private Action<string> showConnectionManagerWindow;

    [ImportingConstructor]
    public LoginViewModel(ILoginView view, ConnectionService connectionModelManager) : base(view)
    {
      this.connectionModelManager = connectionModelManager;
      this.connectAndSaveCommand= this.connectionModelManager.ConnectAndSaveCommand;
      this.showConnectionManagerCommand = new DelegateCommand(this.ShowConnectionManager);
      ViewCore.Closed += this.ViewClosed;
    }

    public void Close()
    {
      this.ViewCore.Close();
    }


    /// <summary>
    /// The owner is kept so a failed connect can reopen the dialog over the same window;
    /// subscriptions come before ShowDialog because that call blocks until the dialog closes.
    /// </summary>
    public void ShowLogin(object owner, ConnectionDataModel connectionModel)
    {
      this.mainViewCore = owner;
      this.ConnectionModel = connectionModel;
      connectionModelManager.Connected += ConnectedHandler;
      connectionModelManager.ErrorOccurred += ConnectionFailedHandler;
      this.ViewCore.ShowDialog(owner);
    }

    private void ConnectedHandler(object sender, IConnectionDataModel e)
    {
      Close();
    }

    private void ConnectionFailedHandler(object sender, Exception e)
    {
      // Reopens only when the view is hidden, so ShowDialog is not called on a window that is
      // already showing.
      if (this.ViewCore.IsVisible)
        return;

      this.ViewCore.ShowDialog(this.mainViewCore);      
    }

    public ConnectionDataModel ConnectionModel
    {
      get { return connectionModel; }
      // Each assigned model gets a PropertyChanged handler, and commands are refreshed at once so
      // their enabled state matches the new model.
      private set {

        this.SetProperty(ref connectionModel, value, nameof(ConnectionModel));
        connectionModel.PropertyChanged += ConnectionModel_PropertyChanged;
        this.connectionModelManager.RefreshCommands();
      }
    }

    private void ConnectionModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.connectionModelManager.RefreshCommands();
    }

    public DelegateCommand ConnectAndSaveCommand
    {
      get { return connectAndSaveCommand; }
    }

    public DelegateCommand ShowConnectionManagerCommand
    {
      get { return showConnectionManagerCommand; }
    }

    /// <summary>
    /// The callback must run after the dialog has closed, so it is attached as a one-shot Closed
    /// handler before closing instead of being invoked here.
    /// </summary>
    private void ShowConnectionManager()
    {
      ViewCore.Closed += ShortcutViewCore_Closed;
      this.Close();
    }
    /// <summary>
    /// Removes itself first so a later close of this view does not call the callback again;
    /// ViewClosed, subscribed in the constructor, runs before this handler.
    /// </summary>
    private void ShortcutViewCore_Closed(object sender, EventArgs e)
    {
      this.ViewCore.Closed -= ShortcutViewCore_Closed;
      if (this.ShowConnectionManagerWindow != null)
      {
        this.ShowConnectionManagerWindow(this.ConnectionModel.Connection.Key);
      }
    }

    /// <summary>
    /// Detaches the handlers attached by ShowLogin and by the ConnectionModel setter.
    /// </summary>
    private void ViewClosed(object sender, EventArgs e)
    {
      this.connectionModelManager.Connected -= ConnectedHandler;
      this.connectionModelManager.ErrorOccurred -= ConnectionFailedHandler;
      this.connectionModel.PropertyChanged -= ConnectionModel_PropertyChanged;
    }

    public Action<string> ShowConnectionManagerWindow
    {
      get { return showConnectionManagerWindow; }
      set { showConnectionManagerWindow = value; }
    }
  }
}
