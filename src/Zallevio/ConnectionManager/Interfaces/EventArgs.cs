using System;
using System.ComponentModel;

namespace Zallevio.ConnectionManager.Interfaces
{
    /// <summary>
    /// A property change with the value before and after it.
    /// </summary>
    public class PropertyChangeWithValueEventArgs<T> : PropertyChangedEventArgs
    {
        public PropertyChangeWithValueEventArgs(string propertyName, T oldValue, T newValue)
            : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }

    public class ItemChangedEventArgs<T> : EventArgs
    {
        public ItemChangedEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }
}
