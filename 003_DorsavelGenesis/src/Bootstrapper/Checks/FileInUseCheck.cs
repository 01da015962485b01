/*
 * Decides whether a configured file can be opened for exclusive read-write access, which fails
 * while another process holds it open. A missing file gives NotExecutable with a message. A failed
 * open with an IOException gives Error.
 */
namespace DORSAVEL.GENESIS.Bootstrapper.Checks
{
    using System;
    using System.IO;

    internal class FileInUseCheck : Check
    {
        internal string FileName { get; private set; }

        internal string FilePath { get; private set; }

        internal override void Deserialize(object rootDataModelObject)
        {
            var file = rootDataModelObject as Dorsavel.Genesis.BootstrapperConfiguration.CheckFileInUse;
            if (file == null)
            {
                throw new ArgumentException("CheckFileName expected as root node");
            }

            this.FileName = file.fileName;
            this.FilePath = file.filePath;
            // A stored value of 0 maps to Success and any other value to Error.
            this.ResultIfCheckNotExecutable = file.resultIfCheckNotExecutable == 0 ?
                ECheckResult.Success : ECheckResult.Error;
            base.Deserialize(rootDataModelObject);
        }

        internal override void Execute()
        {
            this.InitializeCheckResult();
            if (!File.Exists(this.FilePath))
            {
                this.Result = ECheckResult.NotExecutable;
                this.ResultMessage = "The file '" + this.FilePath + "' does not exist";
                if (!string.IsNullOrEmpty(this.ErrorMessage))
                {
                    this.ResultMessage = this.ResultMessage + "\n " + this.ErrorMessage;
                }

                return;
            }

            try
            {
                // FileShare.None makes the open fail if anyone else has the file open; the stream
                // is released at once.
                using (var stream = File.Open(this.FilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    stream?.Close();
                }

                this.Result = ECheckResult.Success;
            }
            catch (IOException)
            {
                // Error is set when opening fails because the file is in use.
                this.Result = ECheckResult.Error;
            }
        }
    }
}
