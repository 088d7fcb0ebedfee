using System;
using System.ComponentModel.Composition;
using System.Linq;
using ConnectionManager.Services;
using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Applications.Views;
using Zallevio.ConnectionManager.Business;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Interfaces;
using Xunit;

namespace Zallevio.Tests.ConnectionManager
{
    /// <summary>The connection dialogs' view models with views that act as the user would.</summary>
    [Collection("ConnectionManager")]
    public class ConnectionDialogTests
    {
        private class View
        {
            public object DataContext { get; set; }
            public bool IsVisible { get; private set; }
            public int Shown;
            public bool Closed;
            public Action<object> User = _ => { };
            public event EventHandler ClosedEvent;

            public void Show()
            {
                Shown++;
                IsVisible = true;
                User(DataContext);
            }

            public void Close()
            {
                IsVisible = false;
                Closed = true;
                ClosedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private class EditorView : View, IConnectionEditorView
        {
            public void ShowDialog(object owner) => Show();
            event EventHandler IConnectionEditorView.Closed { add { ClosedEvent += value; } remove { ClosedEvent -= value; } }
        }

        private class LoginView : View, ILoginView
        {
            public void ShowDialog(object owner) => Show();
            event EventHandler ILoginView.Closed { add { ClosedEvent += value; } remove { ClosedEvent -= value; } }
        }

        private class PickerView : View, IConnectionPickerView
        {
            public bool? Answer = true;
            public bool? ShowDialog(object owner) { Show(); return Answer; }
            event EventHandler IConnectionPickerView.Closed { add { ClosedEvent += value; } remove { ClosedEvent -= value; } }
        }

        private class PasswordView : View, IPasswordInputterView
        {
            public string Typed;
            public bool? ShowDialog(object owner, out string password) { Show(); password = Typed; return Typed != null; }
        }

        private static ExportFactory<T> Factory<T>(Func<T> create) =>
            new ExportFactory<T>(() => Tuple.Create(create(), new Action(() => { })));

        [Fact]
        public void ManageConnectionsCreatesSavesConnectsAndDeletesAProfile()
        {
            using (var bed = new ConnectionTestBed(null))
            {
                var view = new EditorView();
                var editor = new ConnectionEditorViewModel(view, bed.Messages, bed.Service);
                editor.EditConnection(null, null);

                var draft = editor.DetailViewModel.ConnectionModel;
                Assert.StartsWith("New Connection ", draft.Connection.Name);
                var filled = bed.NewConnection("Edited ", savePassword: true).Connection;
                draft.Connection.Name = filled.Name;
                draft.Connection.User = filled.User;
                draft.Connection.SavePassword = true;
                draft.Connection.Password = filled.Password;
                draft.Connection.Profile.Description.Data.SID = filled.Profile.Description.Data.SID;
                draft.Connection.Profile.Description.Address.Host = "localhost";
                draft.Connection.Profile.Description.Address.Port = 1521;

                editor.ConnectAndSaveCommand.Execute(draft);

                var listed = editor.ListConnnections.Single(c => c.Connection.Name == filled.Name);
                Assert.Equal(ConnectionStatus.Connected, listed.Status);
                Assert.True(view.Closed);
                var stored = ConnectionProfileManager.GetAllConnntions().Single(p => p.Name == filled.Name);
                Assert.Equal(ConnectionTestBed.Password, stored.Password);

                bed.Service.Disconnect(listed);
                editor.SelectedConnectionModel = listed;
                editor.DeleteCommand.Execute(editor.SelectedConnectionModel);
                Assert.DoesNotContain(editor.ListConnnections, c => c.Connection.Name == filled.Name);
                Assert.DoesNotContain(ConnectionProfileManager.GetAllConnntions(), p => p.Name == filled.Name);
            }
        }

        [Fact]
        public void LoginConnectsWithTheTypedPasswordAndCloses()
        {
            using (var bed = new ConnectionTestBed(null))
            {
                var conn = bed.Saved("Login ", savePassword: false);
                var view = new LoginView();
                var login = new LoginViewModel(view, bed.Service);
                int updated = 0;
                bed.Service.Updated += (s, e) => updated++;
                view.User = vm =>
                {
                    conn.Connection.Password = ConnectionTestBed.Password;
                    login.ConnectAndSaveCommand.Execute(login.ConnectionModel);
                };

                login.ShowLogin(null, conn);

                Assert.Equal(ConnectionStatus.Connected, conn.Status);
                Assert.True(view.Closed);
                Assert.Single(bed.Service.Connections, c => c.Connection.Name == conn.Connection.Name);
                Assert.Equal(1, updated);
            }
        }

        [Fact]
        public void PickedSavedConnectionAsksForItsPasswordWhenTested()
        {
            using (var bed = new ConnectionTestBed(null))
            {
                var conn = bed.Saved("Pick ", savePassword: false);
                var passwordView = new PasswordView { Typed = ConnectionTestBed.Password };
                var view = new PickerView();
                var picker = new ConnectionPickerViewModel(view, bed.Service, new Lazy<System.Waf.Applications.Services.IMessageService>(() => bed.Messages),
                    Factory(() => new PasswordInputterViewModel(passwordView)));
                view.User = vm =>
                {
                    picker.ExsitedConnection = picker.ExistedConnections.Single(c => c.Connection.Name == conn.Connection.Name);
                    picker.TestConnectionCommand.Execute(picker.PickedConnection);
                };

                var picked = picker.PickConnection(null, bed.Service.Connections);

                Assert.Equal(1, passwordView.Shown);
                Assert.Equal(conn.Connection.Key, picked.Connection.Key);
                Assert.Equal(ConnectionStatus.Connected, picked.Status);
                Assert.NotSame(conn, picked);
            }
        }

        [Fact]
        public void TheConnectionManagerOpensOnTheConnectionOfAKey()
        {
            using (var bed = new ConnectionTestBed(null))
            using (var program = new ProgramParts().Start())
            {
                var saved = bed.NewConnection("Module ", savePassword: true);
                program.Get<ConnectionService>().SaveCommand.Execute(saved);
                ConnectionEditorViewModel editor = null;
                program.Dialogs[typeof(IConnectionEditorView)] = view =>
                {
                    editor = (ConnectionEditorViewModel)view.DataContext;
                    return true;
                };

                program.Get<IConnectionService>().ShowConnectionManagementWindow(saved.Connection.Key);

                Assert.Equal(saved.Connection.Key, editor.SelectedConnectionModel.Connection.Key);
            }
        }
    }
}
