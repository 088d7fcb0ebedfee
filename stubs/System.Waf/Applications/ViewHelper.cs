// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
namespace System.Waf.Applications
{
    public static class ViewHelper
    {
        /// <summary>The view model that the view's DataContext holds, or null.</summary>
        public static ViewModel GetViewModel(this IView view)
        {
            if (view == null) { throw new ArgumentNullException(nameof(view)); }
            return view.DataContext as ViewModel;
        }
    }
}
