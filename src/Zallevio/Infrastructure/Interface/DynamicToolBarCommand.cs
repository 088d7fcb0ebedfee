/*
 * Lets a toolbar command's caption change after construction and raises PropertyChanged so that
 * listeners, such as bindings, pick up the new text.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Zallevio.Infrastructure.Interface
{
    public class DynamicToolBarCommand : ToolBarCommand, System.ComponentModel.INotifyPropertyChanged
    {
        public DynamicToolBarCommand(ICommand command, System.Uri uriToolbarIcon, string caption, string toolTip = null, bool aKeepRight = false)
            : base(command, uriToolbarIcon, caption, toolTip, aKeepRight) { }

        /// <summary>
        /// Caption is set before the event is raised, so listeners read the new value.
        /// </summary>
        public void UpdateCaption(string aCaption)
        {
            Caption = aCaption;
            OnPropertyChanged(nameof(Caption));
        }

        private void OnPropertyChanged([CallerMemberName] string aPropertyName = "")
        {
            // The local copy keeps a handler removed between the check and the call from causing a
            // null dereference.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(aPropertyName));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
