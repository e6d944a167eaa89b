namespace BLL.Shared
{
    /// <summary>
    /// The requests that the server admin console and the service exchange over IPC
    /// (ipc://MessageServer/MessageServer.rem).
    /// </summary>
    public enum MessageTypes
    {
        Unknown,
        Close,
        SettingsChanged,
        GetDataDir,
        GetClientList,
        DeleteClient
    }

    /// <summary>
    /// The object the service shares over IPC; the answer depends on the request (for example
    /// the data folder for GetDataDir).
    /// </summary>
    public interface ISharedMessage
    {
        object SendMessage(MessageTypes message, string sender);
    }
}
