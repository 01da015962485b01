namespace DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC
{
    /// <summary>One end of the setup's named pipe.</summary>
    public interface INamedPipeCommunication
    {
        void Connect(string pipeName);
        void Disconnect();
        string Read();
        void Write(string message);
    }
}
