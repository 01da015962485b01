using System;
using System.IO;
using System.Xml.Serialization;
using DORSAVEL.GENESIS.Logger;
using Utilities.Common;
using System.Xml;
using System.Security.Cryptography;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Represents structure of resume config xml file
    /// </summary>
    [XmlRoot]
    public class ResumeConfiguration
    {
        /// <summary>
        /// Stores the installation arguments of resume package.
        /// </summary>
        public string ResumeArguments { get; set; }

        /// <summary>
        /// Stores the setup suspend time
        /// </summary>
        public DateTime PauseTime { get; set; }
    }

    /// <summary>
    /// Handles read/write of resume configuration
    /// in SetupResume.xml file in product data folder
    /// </summary>
    public static class ResumeConfigurationHandler
    {
        /// <summary>
        /// Loads resume config data from xml.
        /// </summary>
        /// <param name="xmlFilePath"/>
        /// <returns></returns>
        public static ResumeConfiguration LoadResumeData(string xmlFilePath)
        {
            // A missing file means there is no paused setup to resume, so the caller gets null
            // rather than an exception.
            if (!DorsavelFile.Exists(xmlFilePath))
            {
                return null;
            }
            try
            {
                // Only IOException is caught here; any other exception from decryption or XML
                // parsing reaches the caller.
                return Deserialize(xmlFilePath);
            }
            catch (IOException)
            {
                LogWriter.WriteLogError("Unable to Load resume configuration.");
            }
            // A read failure also returns null, so the caller cannot tell it apart from a missing
            // file.
            return null;
        }

        /// <summary>
        /// Save resume configuration data to xml file at given path
        /// </summary>
        /// <param name="resumeConfiguration"></param>
        /// <param name="fileName"></param>
        public static void Save(ResumeConfiguration resumeConfiguration, string fileName)
        {
            try
            {
                LogWriter.WriteLogInfo("Saving Resume Configuration data.");
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    XmlWriter xmlWriter = XmlWriter.Create(memoryStream);
                    serializer.Serialize(xmlWriter, resumeConfiguration);
                    // Rewind so the encryption reads the serialized XML from its first byte.
                    memoryStream.Position = 0;

                    SecureFile.Encrypt(memoryStream, fileName);
                }
            }
            catch (IOException)
            {
                // Only IOException is logged and swallowed, so the caller is not told the save
                // failed.
                LogWriter.WriteLogError("Unable to save resume configuration.");
            }
        }

        private static ResumeConfiguration testResumeConfiguration;

        /// <summary>
        /// Deserializes resume data from the given xml file.
        /// </summary>
        /// <param name="filePath">File path of xml file which stores resume configuration data.</param>
        /// <returns>ResumeConfigurationData</returns>
        private static ResumeConfiguration Deserialize(string filePath)
        {
            // Under unit tests no file is read, and the static field is returned instead.
            if (BootstrapperLogic.Instance.GlobalVariables.UnitTest)
            {
                return testResumeConfiguration;
            }

            LogWriter.WriteLogInfo("Decrypting Resume Configuration data.");
            using (var inputFromEncryptedFile = SecureFile.Decrypt(filePath))
            {
                // Rewind the decrypted stream so the serializer starts at the XML root.
                inputFromEncryptedFile.Seek(0, SeekOrigin.Begin);


                return (ResumeConfiguration)serializer.Deserialize(inputFromEncryptedFile);
            }
        }

        /// <summary>
        /// Serializer
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(ResumeConfiguration));
    }
}
