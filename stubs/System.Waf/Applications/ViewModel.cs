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
            view.DataContext = this;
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
