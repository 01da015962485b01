namespace DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Threading;
    using DORSAVEL.GENESIS.Bootstrapper.Checks;

    /// <summary>
    /// NamedPipeCommunicationServer implementation for server process .
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("SonarLint", "S2952", Justification = "Disposable field is properly disposed in DisposeManagedObjects() override from DisposableBase")]
    public class NamedPipeCommunicationServer : NamedPipeCommunicationBase
    {
        /// <summary>
        /// Wait handle for waiting for connections.
        /// </summary>
        private WaitHandle waitForConnection;

        /// <summary>
        /// Wait handle for cancelling connection.
        /// </summary>
        private EventWaitHandle cancelWait;

        /// <summary>
        /// Event for ConnectionEvent.
        /// </summary>
        public event EventHandler ConnectionEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedPipeCommunicationServer" /> class.
        /// </summary>
        /// <param name="outBuffer">outBuffer size.</param>
        /// <param name="inBuffer">inBuffer size.</param>
        public NamedPipeCommunicationServer(uint outBuffer, uint inBuffer)
        {
            this.OutBuffer = outBuffer;
            this.InBuffer = inBuffer;
            this.OverlappedData = new Overlapped();
        }

        /// <summary>
        /// Gets or sets the OutBuffer.
        /// </summary>
        public uint OutBuffer { get; set; }

        /// <summary>
        /// Gets or sets the InBuffer.
        /// </summary>
        public uint InBuffer { get; set; }

        /// <summary>
        /// Connect method for Server procees to client process..
        /// </summary>
        /// <param name="pipeName"> PipeName which has to be used for connection.</param>
        public override void Connect(string pipeName)
        {
            string fullPipeName = string.Format(CultureInfo.CurrentCulture, @"\\.\pipe\{0}", pipeName);

            SecurityAttribute securityAttribute = default(SecurityAttribute);

            // Only the user running the setup (the process that connects runs as the same user) may open the pipe.
            RawAcl dacl = new RawAcl(GenericAcl.AclRevision, 1);
            dacl.InsertAce(0, new CommonAce(AceFlags.None, AceQualifier.AccessAllowed, unchecked((int)GenericAll), WindowsIdentity.GetCurrent().User, false, null));
            byte[] daclBytes = new byte[dacl.BinaryLength];
            dacl.GetBinaryForm(daclBytes, 0);
            IntPtr daclHandle = Marshal.AllocHGlobal(daclBytes.Length);
            Marshal.Copy(daclBytes, 0, daclHandle, daclBytes.Length);
            if (NativeMethods.InitializeSecurityDescriptor(out SecurityDescriptor securityDescriptor, 1))
            {
                if (!NativeMethods.SetSecurityDescriptorDacl(ref securityDescriptor, true, daclHandle, false))
                {
                    throw new NamedPipeException();
                }
            }
            else
            {
                throw new NamedPipeException();
            }

            securityAttribute.lpSecurityDescriptor = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SecurityDescriptor)));
            Marshal.StructureToPtr(securityDescriptor, securityAttribute.lpSecurityDescriptor, false);
            securityAttribute.bInheritHandle = false;
            securityAttribute.nLength = Marshal.SizeOf(typeof(SecurityAttribute));
            IntPtr securityDescHandle = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SecurityAttribute)));
            Marshal.StructureToPtr(securityAttribute, securityDescHandle, false);
            try
            {
                int tryCnt = 1;
                int maxConnRetry = 3;
                while (tryCnt <= maxConnRetry)
                {
                    this.PipeHandle = NativeMethods.CreateNamedPipe(fullPipeName, PipeAccessDuplex | FileFlagOverlapped, PipeReadmodeMessage | PipeTypeMessage, PipeUnlimitedInstances, this.OutBuffer, this.InBuffer, NmpwaitWaitForever, securityDescHandle);
                    if (this.PipeHandle.ToInt32() != InvalidHandleValue)
                    {
                        break;
                    }
                    else
                    {
                        tryCnt++;
                    }
                }

                if (tryCnt > maxConnRetry)
                {
                    throw new NamedPipeException();
                }

                this.ConnectionEvent += ServerAsyncPipeConnection_ConnectionEvent;
                this.waitForConnection = new EventWaitHandle(false, EventResetMode.ManualReset);
                this.cancelWait = new EventWaitHandle(false, EventResetMode.ManualReset);
                this.OverlappedData.hEvent = this.waitForConnection.Handle;
                if (!NativeMethods.ConnectNamedPipe(this.PipeHandle, this.OverlappedData) && NativeMethods.GetLastError() != ErrorIoPending)
                {
                    throw new NamedPipeException();
                }

                Thread thread = new Thread(WaitForConnection);
                thread.Start(this);
            }
            finally
            {
                Marshal.FreeHGlobal(securityAttribute.lpSecurityDescriptor);
                Marshal.FreeHGlobal(securityDescHandle);
                Marshal.FreeHGlobal(daclHandle);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Event for server connection event.
        /// </summary>
        /// <param name="sender">Refrence to server pipe object, which invoked the event.</param>
        /// <param name="e">Connection event args.</param>
        private static void ServerAsyncPipeConnection_ConnectionEvent(object sender, EventArgs e)
        {
            NamedPipeCommunicationServer server = sender as NamedPipeCommunicationServer;
            ConnectionEventArgs connectionEvent = e as ConnectionEventArgs;
            if (server != null && connectionEvent != null)
            {
                server.IsConnected = connectionEvent.IsConnected;
            }
        }

        /// <summary>
        /// Method for waiting to connect to client.
        /// </summary>
        /// <param name="obj">A NamedPipeCommunicationServer object.</param>
        private static void WaitForConnection(object obj)
        {
            NamedPipeCommunicationServer server = obj as NamedPipeCommunicationServer;
            if (server != null)
            {
                int callValue;
                do
                {
                    callValue = WaitHandle.WaitAny(new WaitHandle[] { server.waitForConnection, server.cancelWait }, 100);
                }
                while (callValue == WaitHandle.WaitTimeout);

                server.ConnectionEvent?.Invoke(server, new ConnectionEventArgs(callValue == 0));
            }
        }

        /// <summary>
        /// Disconnects the server.
        /// </summary>
        public override void Disconnect()
        {
            this.cancelWait.Set();

            for (int retry = 0; retry < 6; retry++)
            {
                if (!this.IsConnected)
                {
                    break;
                }

                Thread.Sleep(100);
            }

            base.Disconnect();
        }

        /// <summary>
        /// Releases all managed and, optionally, unmanaged resources.
        /// </summary>
        protected override void DisposeManagedObjects()
        {
            this.cancelWait?.Dispose();
        }
    }
}
