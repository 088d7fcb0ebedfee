// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
namespace System.Waf.Applications
{
    /// <summary>A module's controller: the application initialises, runs and shuts down each exported one.</summary>
    public interface IModuleController
    {
        void Initialize();

        void Run();

        void Shutdown();
    }
}
