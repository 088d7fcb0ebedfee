// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
using System.Waf.Foundation;

namespace System.Waf.Applications
{
    /// <summary>A view model bound to its view: the view's DataContext is set to the view model.</summary>
    public abstract class ViewModel : Model
    {
        private readonly IView view;

        protected ViewModel(IView view)
        {
            this.view = view ?? throw new ArgumentNullException(nameof(view));
            // On a WPF dispatcher thread the DataContext is set once the derived constructor has run,
            // so the view binds to a fully initialised view model; elsewhere (tests) it is set at once.
            var context = Threading.SynchronizationContext.Current as Windows.Threading.DispatcherSynchronizationContext;
            if (context != null)
            {
                context.Post(state => view.DataContext = this, null);
            }
            else
            {
                view.DataContext = this;
            }
        }

        public object View => view;
    }

    /// <summary>A view model with a typed view.</summary>
    public abstract class ViewModel<TView> : ViewModel where TView : IView
    {
        private readonly TView view;

        protected ViewModel(TView view) : base(view)
        {
            this.view = view;
        }

        protected TView ViewCore => view;
    }
}
