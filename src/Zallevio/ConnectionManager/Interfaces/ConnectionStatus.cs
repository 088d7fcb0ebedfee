namespace Zallevio.ConnectionManager.Interfaces
{
    public enum ConnectionStatus
    {
        Disconnected,
        Connected,
        Error,
        CONNECT = Connected
    }
}
