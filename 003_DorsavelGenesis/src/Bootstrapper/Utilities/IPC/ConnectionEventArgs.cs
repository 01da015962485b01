namespace DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC
{
    using System;

    /// <summary>
    /// Event arguments for the connection event of the AsyncPipeCommunication classes.
    /// </summary>
    public class ConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionEventArgs" /> class.
        /// </summary>
        /// <param name="isConnected">if set to <c>true</c> [is connected].</param>
        public ConnectionEventArgs(bool isConnected)
        {
            // True only when the server's wait ended on the connection event. False when it ended
            // because the cancel handle was set.
            this.IsConnected = isConnected;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected { get; private set; }
    }
}
