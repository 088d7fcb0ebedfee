// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace System.Waf.Foundation
{
    /// <summary>Base of the program's models: property change notification.</summary>
    [Serializable]
    public abstract class Model : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        /// <summary>Sets the field and raises PropertyChanged when the value changed; returns whether it changed.</summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value)) { return false; }
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            propertyChanged?.Invoke(this, e);
        }
    }
}
