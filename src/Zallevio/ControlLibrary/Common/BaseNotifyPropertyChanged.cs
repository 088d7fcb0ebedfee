/*
 * Raises PropertyChanged for a subclass's own properties and forwards changes from attached child
 * objects under the child's property name. Each attach should be matched by a detach when a child
 * is replaced, or the old child keeps forwarding.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zallevio.ControlLibrary.Common {
    using System;

    [Serializable]
    public class BaseNotifyPropertyChanged : INotifyPropertyChanged {
        /// <summary>
        /// Because the event's field is not serialized, binary copies start with no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling setter's name when none is given.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "") {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void AttachSubPropertyChanged(INotifyPropertyChanged aSub) {
            if (aSub == null) {
                return;
            }
            aSub.PropertyChanged += this.OnSubPropertyChanged;
        }

        protected void DettachSubPropertyChanged(INotifyPropertyChanged aSub) {
            if (aSub == null) {
                return;
            }
            aSub.PropertyChanged -= this.OnSubPropertyChanged;
        }

        private void OnSubPropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.NotifyPropertyChanged(e.PropertyName);
        }
    }
}
