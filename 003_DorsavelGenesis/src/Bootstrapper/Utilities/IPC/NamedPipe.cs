namespace DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC
{
    using System;
    using System.Threading;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// Class which hols functions for communication between uninstaller and installer by named pipes.
    /// </summary>
    public static class NamedPipe
    {
        /// <summary>
        /// Name for the named pipe.
        /// </summary>
        private const string PipeName = "GENESIS_Uninstallation_Pipe";

        /// <summary>
        /// Pipe connection object.
        /// </summary>
        private static INamedPipeCommunication pipeConnection = null;

        /// <summary>
        /// Object for lock.
        /// </summary>
        private static object syncObj = new object();

        /// <summary>
        /// Message from server.
        /// </summary>
        private static string message = string.Empty;

        /// <summary>
        /// Server side function to create.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031", Justification = "Common exception is required, because we're executing native code.")]
        internal static void CreateServer()
        {
            try
            {
                // A connection is created only once. The field is shared by server and client, so
                // this does nothing while either exists.
                if (NamedPipe.pipeConnection == null)
                {
                    // 512-byte out and in buffer sizes, which are passed on to CreateNamedPipe.
                    NamedPipe.pipeConnection = new NamedPipeCommunicationServer(512, 512);
                    (NamedPipe.pipeConnection as NamedPipeCommunicationServer).ConnectionEvent += NamedPipe.PipeConnection_ConnectionEvent;
                    // The handler is attached before Connect because Connect starts the thread
                    // that raises ConnectionEvent. Subscribing afterwards could miss the event.
                    NamedPipe.pipeConnection.Connect(PipeName);
                }
            }
            catch (Exception ex)
            {
                // The field is reset so a later CreateServer or CreateClient call can try again.
                // The failure is only logged, not rethrown.
                NamedPipe.pipeConnection = null;
                LogWriter.WriteLogWarning("Error during creation of named pipe server:", ex);
            }
        }

        /// <summary>
        /// Pipe connection async event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event args.</param>
        internal static void PipeConnection_ConnectionEvent(object sender, EventArgs e)
        {
            NamedPipeCommunicationServer serverPipe = sender as NamedPipeCommunicationServer;
            ConnectionEventArgs connectionEvent = e as ConnectionEventArgs;
            if (serverPipe != null && connectionEvent != null)
            {
                // The reader thread is started whatever IsConnected holds. It runs until reading
                // raises NamedPipeException.
                Thread thread = new Thread(NamedPipe.ReadThread);
                // A new Thread is a foreground thread by default, so while its loop runs it keeps
                // the process alive.
                thread.Start(serverPipe);
            }
        }

        /// <summary>
        /// Client side function to create.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031", Justification = "Common exception is required, because we're executing native code.")]
        internal static void CreateClient()
        {
            if (NamedPipe.pipeConnection == null)
            {
                try
                {
                    NamedPipe.pipeConnection = new NamedPipeCommunicationClient();
                    // The client makes three attempts before throwing. The exception is caught
                    // here, which leaves the field null and makes Write a silent no-op.
                    NamedPipe.pipeConnection.Connect(PipeName);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLogWarning("Error during connection of named pipe client:", ex);
                    NamedPipe.pipeConnection = null;
                }
            }
        }

        /// <summary>
        /// Generic function for closing named pipe.
        /// </summary>
        internal static void Close()
        {
            if (NamedPipe.pipeConnection != null)
            {
                // If Disconnect throws, the next line is not reached and the field stays set.
                NamedPipe.pipeConnection.Disconnect();
                NamedPipe.pipeConnection = null;
            }
        }

        /// <summary>
        /// Generic function for writing to named pipe.
        /// </summary>
        /// <param name="message">Message to send.</param>
        internal static void Write(string message)
        {
            if (NamedPipe.pipeConnection != null)
            {
                // Does nothing when no connection exists. No error reaches the caller.
                NamedPipe.pipeConnection.Write(message);
            }
        }

        /// <summary>
        /// Gets the latest message string length.
        /// </summary>
        internal static int MessageLength
        {
            get
            {
                // Read without the lock, so the length can change before a following Read call.
                return NamedPipe.message.Length;
            }
        }

        /// <summary>
        /// Generic function for reading from named pipe.
        /// </summary>
        /// <returns>Message from named pipe.</returns>
        internal static string Read()
        {
            string returnValue;
            // Taking and clearing under the same lock as the reader thread's append returns each
            // received chunk exactly once.
            lock (NamedPipe.syncObj)
            {
                returnValue = NamedPipe.message;
                NamedPipe.message = string.Empty;
            }

            return returnValue;
        }

        /// <summary>
        /// Generic reading thread for named pipe.
        /// </summary>
        /// <param name="obj">pipeConnection object as object type.</param>
        private static void ReadThread(object obj)
        {
            INamedPipeCommunication pipeConnection = obj as INamedPipeCommunication;
            if (obj != null)
            {
                // The loop ends only when pipeConnection.Read throws NamedPipeException.
                while (true)
                {
                    try
                    {
                        string tempMessage = pipeConnection.Read();
                        lock (NamedPipe.syncObj)
                        {
                            // Appends rather than replaces, so messages received between two Read
                            // calls are joined with no separator.
                            NamedPipe.message += tempMessage;
                        }
                    }
                    catch (NamedPipeException)
                    {
                        break;
                    }
                }
            }
        }
    }
}
