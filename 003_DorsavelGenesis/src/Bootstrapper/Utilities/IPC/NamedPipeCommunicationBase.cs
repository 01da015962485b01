namespace DORSAVEL.GENESIS.Bootstrapper.Utilities.IPC
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using DORSAVEL.GENESIS.Bootstrapper.Checks;
    using global::Utilities.Common;

    /// <summary>
    /// Class which hold base functionalities for Named pipe communication.
    /// </summary>
    public abstract class NamedPipeCommunicationBase : DisposableBase, INamedPipeCommunication
    {
        /// <summary>
        /// Connect Waiting time.
        /// </summary>
        protected const int WaitTime = 5000;

        /// <summary>
        /// Windows api access type.
        /// </summary>
        public const uint PipeAccessDuplex = 0x00000003;

        /// <summary>
        /// Windows api memory type.
        /// </summary>
        public const uint FileFlagOverlapped = 0x40000000;

        /// <summary>
        /// Windows api wait.
        /// </summary>
        public const uint PipeWait = 0x00000000;

        /// <summary>
        /// Windows api readmode message.
        /// </summary>
        public const uint PipeReadmodeMessage = 0x00000002;

        /// <summary>
        /// Windows api message mode.
        /// </summary>
        public const uint PipeTypeMessage = 0x00000004;

        /// <summary>
        /// Windows api instance.
        /// </summary>
        public const uint PipeUnlimitedInstances = 255;

        /// <summary>
        /// Windows api named wait.
        /// </summary>
        public const uint NmpwaitWaitForever = 0xffffffff;

        /// <summary>
        /// Windows api read.
        /// </summary>
        public const uint GenericRead = 0x80000000;

        /// <summary>
        /// Windows api write.
        /// </summary>
        public const uint GenericWrite = 0x40000000;

        /// <summary>
        /// Windows api all access.
        /// </summary>
        public const uint GenericAll = 0x10000000;

        /// <summary>
        /// Windows api existing.
        /// </summary>
        public const uint OpenExisting = 3;

        /// <summary>
        /// Invalid handle value.
        /// </summary>
        public const int InvalidHandleValue = -1;

        /// <summary>
        /// Error for pipe busy.
        /// </summary>
        public const ulong ErrorPipeBusy = 231;

        /// <summary>
        /// Error for pipe more data.
        /// </summary>
        public const ulong ErrorMoreData = 234;

        /// <summary>
        /// Error for pending IO operation.
        /// </summary>
        public const ulong ErrorIoPending = 997;

        /// <summary>
        /// Win API structure for Overlap Buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class Overlapped
        {
            /// <summary>
            /// Gets or sets the pointer to internal usage address.
            /// </summary>
            internal IntPtr Internal { get; set; }

            /// <summary>
            /// Gets or sets the pointer to second usage address.
            /// </summary>
            internal IntPtr InternalHigh { get; set; }

            /// <summary>
            /// Gets or sets the union data.
            /// </summary>
            internal NamedPipeCommunicationBase.OverlappedUnion unionData { get; set; }

            /// <summary>
            /// Gets or sets the event handle.
            /// </summary>
            internal IntPtr hEvent { get; set; }
        }

        /// <summary>
        /// Win API for address.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        internal struct OverlappedUnion
        {
            /// <summary>
            /// The offset.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Used windows API structure, cannot change field declaration")]
            [FieldOffset(0)]
            public int Offset;

            /// <summary>
            /// Offset high.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Used windows API structure, cannot change field declaration")]
            [FieldOffset(4)]
            public int OffsetHigh;

            /// <summary>
            /// Pointer handle object.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Used windows API structure, cannot change field declaration")]
            [FieldOffset(0)]
            public IntPtr Pointer;
        }

        /// <summary>
        /// Win API for SecurityAttributes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class SecurityAttributes
        {
        }

        /// <summary>
        /// Win API for structure.
        /// </summary>
        internal struct SecurityAttribute
        {
            /// <summary>
            /// Structure member - nLength.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Used windows API structure, cannot change field declaration")]
            public int nLength;

            /// <summary>
            /// Structure member - lpSecurityDescriptor.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Used windows API structure, cannot change field declaration")]
            public IntPtr lpSecurityDescriptor;

            /// <summary>
            /// Structure member - bInheritHandle.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Used windows API structure, cannot change field declaration")]
            public bool bInheritHandle;
        }

        /// <summary>
        /// Win API for Security descriptor structure.
        /// </summary>
        internal struct SecurityDescriptor
        {
            private byte revision;

            private byte size;

            private ushort control;

            private IntPtr owner;

            private IntPtr group;

            private IntPtr sacl;

            private IntPtr dacl;
        }

        /// <summary>
        /// Gets the PipeHandle.
        /// </summary>
        protected IntPtr PipeHandle { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedPipeCommunicationBase" /> class.
        /// </summary>
        protected NamedPipeCommunicationBase()
        {
            this.PipeHandle = IntPtr.Zero;
        }

        /// <summary>
        /// Abstract metode for connection, which is implemented in the inheriting classes.
        /// </summary>
        /// <param name="pipeName">pipeName which has to me used for client/server connection.</param>
        public abstract void Connect(string pipeName);

        /// <summary>
        /// Disconnects the Pipe connection.
        /// </summary>
        public virtual void Disconnect()
        {
            if (this.PipeHandle != IntPtr.Zero)
            {
                if (!NativeMethods.CloseHandle(this.PipeHandle))
                {
                    throw new NamedPipeException();
                }

                this.PipeHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Reads from named pipe.
        /// </summary>
        /// <returns>Message recieved from server.</returns>
        public string Read()
        {
            string returnMessage = string.Empty;
            byte[] numBytesRead = new byte[4];
            byte[] readBytesLength = new byte[4];
            bool readFileResult = NativeMethods.ReadFile(this.PipeHandle, readBytesLength, 4, numBytesRead, null);
            if (readFileResult)
            {
                int bytesToRead = BitConverter.ToInt32(readBytesLength, 0);
                byte[] readBuffer = new byte[bytesToRead];
                readFileResult = NativeMethods.ReadFile(this.PipeHandle, readBuffer, (uint)bytesToRead, numBytesRead, null);
                if (!readFileResult)
                {
                    throw new NamedPipeException();
                }

                if (readBuffer.Length != 0)
                {
                    returnMessage = Encoding.UTF8.GetString(readBuffer);
                }
            }
            else
            {
                throw new NamedPipeException();
            }

            return returnMessage;
        }

        /// <summary>
        /// Gets or sets the data in overlapped structure format.
        /// </summary>
        internal Overlapped OverlappedData { get; set; }

        /// <summary>
        /// Writes the message to the named pipe.
        /// </summary>
        /// <param name="message">Message as string, which has to be written.</param>
        public void Write(string message)
        {
            if (this.PipeHandle != IntPtr.Zero && message.Length > 0)
            {
                byte[] messageBuffer = Encoding.UTF8.GetBytes(message);
                byte[] bytesWritten = new byte[4];
                uint messageLength = (uint)messageBuffer.Length;
                bool writeFileResult = NativeMethods.WriteFile(this.PipeHandle, BitConverter.GetBytes(messageLength), 4, bytesWritten, 0);
                if (writeFileResult)
                {
                    writeFileResult = NativeMethods.WriteFile(this.PipeHandle, messageBuffer, messageLength, bytesWritten, 0);
                    if (!writeFileResult)
                    {
                        throw new NamedPipeException();
                    }
                }
                else
                {
                    throw new NamedPipeException();
                }

                NativeMethods.FlushFileBuffers(this.PipeHandle);
            }
        }
    }
}
