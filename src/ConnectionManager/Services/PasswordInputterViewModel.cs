/*
 * Prompts for a password in a modal view: MEF builds a new instance per import, and
 * ShowPasswordDialog shows the user name, then returns the view's dialog result and password.
 */
using System.ComponentModel.Composition;
using System.Waf.Applications;
using Zallevio.ConnectionManager.Applications.Views;

namespace ConnectionManager.Services
{
  [PartCreationPolicy(CreationPolicy.NonShared), Export]
  class PasswordInputterViewModel: ViewModel<IPasswordInputterView>
  {
    private string userName;

    [ImportingConstructor]
    public PasswordInputterViewModel(IPasswordInputterView view) : base(view)
    { }

    public string UserName
    {
      get
      {
        return userName;
      }

      set
      {
        // SetProperty raises PropertyChanged, so the bound view updates.
        this.SetProperty(ref userName, value, nameof(UserName));
      }
    }

    internal bool? ShowPasswordDialog(object owner, string userName, out string password)
    {
      // Set before the dialog opens, so the name is already shown.
      UserName = userName;
      return this.ViewCore.ShowDialog(owner, out password);
    }
  }
}
