// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
namespace System.Waf.Applications
{
    /// <summary>A view: its DataContext holds the view model.</summary>
    public interface IView
    {
        object DataContext { get; set; }
    }
}
