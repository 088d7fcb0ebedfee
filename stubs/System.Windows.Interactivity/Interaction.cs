// Stand-in for System.Windows.Interactivity (Blend behaviors), written from the program's calls.
using System.Collections.Specialized;
using System.Linq;

namespace System.Windows.Interactivity
{
    /// <summary>The Behaviors attached property: XAML adds behaviors to GetBehaviors(element).</summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }

    /// <summary>The behaviors of one object: each added behavior is attached to it, each removed one detached.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (Behavior behavior in e.OldItems?.Cast<Behavior>() ?? Enumerable.Empty<Behavior>()) { behavior.Detach(); }
            foreach (Behavior behavior in e.NewItems?.Cast<Behavior>() ?? Enumerable.Empty<Behavior>()) { behavior.Attach(owner); }
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection(owner);
    }
}
