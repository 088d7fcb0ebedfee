// Stand-in for System.Windows.Interactivity (Blend behaviors), written from the program's calls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    /// <summary>A behavior attached to one object: OnAttached when attached, OnDetaching before it is detached.</summary>
    public abstract class Behavior : Freezable
    {
        private readonly Type associatedType;
        private DependencyObject associatedObject;

        internal Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObjectCore => associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == associatedObject) { return; }
            if (associatedObject != null) { throw new InvalidOperationException("The behavior is already attached to another object."); }
            if (dependencyObject != null && !associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException($"{GetType().Name} can only be attached to a {associatedType.Name}.");
            }
            associatedObject = dependencyObject;
            if (dependencyObject != null) { OnAttached(); }
        }

        public void Detach()
        {
            if (associatedObject == null) { return; }
            OnDetaching();
            associatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>A behavior for objects of type T.</summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected T AssociatedObject => (T)AssociatedObjectCore;
    }
}
