namespace Zallevio.Interfaces
{
    public interface IShellService
    {
        object ShellView { get; }

        object ContentView { get; }
    }
}
