namespace Zallevio.Interfaces
{
    /// <summary>
    /// An object that carries the script it was raised by.
    /// </summary>
    public interface IScriptInfo
    {
        string Script { get; }
    }
}
