namespace DORSAVEL.GENESIS.Bootstrapper.Utilities
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net.Mail;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Class to hold method to save Email.
    /// </summary>
    public static class MailMessageExtensions
    {
        /// <summary>
        /// Method to save Email File.
        /// </summary>
        /// <param name="message">Mail to be saved.</param>
        /// <param name="fileName">File to save.</param>
        public static void SaveEmail(this MailMessage message, string fileName)
        {
            // A null or empty file name writes nothing.
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            // MailWriter contains the SaveToFile method.
            Type mailWriterType = typeof(SmtpClient)
                .Assembly.GetType("System.Net.Mail.MailWriter");

            if (mailWriterType == null)
            {
                // Mono has no MailWriter: the mail client's pickup directory writes the same message.
                string pickupDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                // A fresh GUID-named folder ensures the only file present after Send is this
                // message.
                Directory.CreateDirectory(pickupDirectory);
                using (var client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = pickupDirectory })
                {
                    client.Send(message);
                }

                // Single() requires exactly one file in the folder. The same header line is
                // written first here as in the reflection branch.
                File.WriteAllText(fileName, "X-Unsent: 1" + Environment.NewLine + File.ReadAllText(Directory.GetFiles(pickupDirectory).Single()));
                // The folder is removed only after its file has been read. If anything above
                // throws, the folder stays.
                Directory.Delete(pickupDirectory, true);
            }
            else
            using (FileStream fileStream = File.Open(fileName, FileMode.Create))
            {
                // The header bytes go to fileStream before MailWriter writes to the same stream,
                // so they come first in the file.
                BinaryWriter writer = new BinaryWriter(fileStream);
                writer.Write(Encoding.UTF8.GetBytes("X-Unsent: 1" + Environment.NewLine));
                ConstructorInfo mailWriterContructor = mailWriterType
                    .GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Stream) }, null);

                // The 2nd param (true) indicates includeBcc. The 3rd is a bool isTransactionMode.
                object mailWriter = mailWriterContructor.Invoke(new object[] { fileStream });
                MethodInfo sendMethod = typeof(MailMessage).GetMethod("Send", BindingFlags.Instance | BindingFlags.NonPublic);
                sendMethod.Invoke(message, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { mailWriter, true, true }, null);
                // The MailWriter is closed inside the using block, before fileStream is disposed.
                mailWriter.GetType().GetMethod("Close", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(mailWriter, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { }, null);
            }

            // Remove the Sender and From lines as we don't need it and we don't want it on our email somehow when outlook exports it.
            File.WriteAllLines(fileName, File.ReadAllLines(fileName).Where(line =>
                !line.StartsWith("X-Sender:", StringComparison.OrdinalIgnoreCase) &&
                !line.StartsWith("From:", StringComparison.OrdinalIgnoreCase)).ToList());
        }
    }
}
