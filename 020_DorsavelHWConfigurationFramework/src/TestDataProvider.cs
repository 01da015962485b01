using System;
using System.IO;
using System.Text;
using Dorsavel.Base.Shared;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Cass is only used for testing purpose
    /// </summary>
    public class TestDataProvider
    {
        /// <summary>
        /// An empty directory means no test data is set, and every getter then reports no data.
        /// </summary>
        private String _sourceDirectory = "";
        
        /// <summary>
        /// Set the source directory of the sample files.
        /// </summary>
        /// <param name="path">The path to the directory.</param>
        public void SetSourceDirectory(string path)
        {
            // The path is not checked here. Passing an empty string switches test data off again.
            _sourceDirectory = path;
        }
        
        /// <summary>
        /// Get TPBlobModifiedState.
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The TPBlobModifiedState.</returns>
        public bool GetTPBlobModified(out bool dataAvailable)
        {
            return ReadBoolean("TPBlobModified.txt", out dataAvailable);
        }

        /// <summary>
        /// Get TPBlob.
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The TPBlob.</returns>
        public string GetTPBlob(out bool dataAvailable)
        {
            return ReadString("TPBlob.txt", out dataAvailable);
        }

        /// <summary>
        /// Get ECUInfoModifiedState.
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The ECUInfoModifiedState.</returns>
        public bool GetECUInfoModified(out bool dataAvailable)
        {
            return ReadBoolean("ECUInfoModified.txt", out dataAvailable);
        }
        
        /// <summary>
        /// Get ECUInfo.
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The ECUInfo.</returns>
        public string GetECUInfo(out bool dataAvailable)
        {
            return ReadString("ECUInfo.txt", out dataAvailable);
        }

        /// <summary>
        /// Get IniFileEntriesModifiedState.
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The IniFileEntriesModifiedState.</returns>
        public bool GetIniFileEntriesModified(out bool dataAvailable)
        {
            return ReadBoolean("IniFileEntriesModified.txt", out dataAvailable);
        }
 
        /// <summary>
        /// Get NameModifiedState
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The NameModifiedState.</returns>
        public bool GetNameModified(out bool dataAvailable)
        {
            return ReadBoolean("NameModified.txt", out dataAvailable);
        }

        /// <summary>
        /// Get ItemIdentifierModifiedState
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The ItemIdentifierModifiedState</returns>
        public bool GetItemIdentifierModified(out bool dataAvailable)
        {
            return ReadBoolean("ItemIdentifierModified.txt", out dataAvailable);
        }

        /// <summary>
        /// Get ASAP2FileModifiedState.
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The ASAP2FileModifiedState.</returns>
        public bool GetASAP2FileModified(out bool dataAvailable)
        {
            return ReadBoolean("ASAP2FileModified.txt", out dataAvailable);
        }

        /// <summary>
        /// Get ASAP2.
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The ASAP2.</returns>
        public string GetASAP2(out bool dataAvailable)
        {
            return ReadString("ASAP2.txt", out dataAvailable);
        }

        /// <summary>
        /// Get SignalGroupInfoModifiedState.
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The SignalGroupInfoModifiedState.</returns>
        public bool GetSignalGroupInfoModified(out bool dataAvailable)
        {
            return ReadBoolean("SignalGroupInfoModified.txt", out dataAvailable);
        }

        /// <summary>
        /// Get SignalGroupInfo
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The SignalGroupInfo.</returns>
        public string GetSignalGroupInfo(out bool dataAvailable)
        {
            return ReadString("SignalGroupInfo.txt", out dataAvailable);
        }
        
        /// <summary>
        /// Get OutputASAP2ModifiedState.
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The OutputASAP2ModifiedState.</returns>
        public bool GetOutputASAP2Modified(out bool dataAvailable)
        {
            return ReadBoolean("OutputASAP2Modified.txt", out dataAvailable);
        }

        /// <summary>
        /// Get OutputASAP2
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The OutputASAP2.</returns>
        public string GetOutputASAP2(out bool dataAvailable)
        {
            // This getter shares its sample file with GetASAP2, so both return the same text.
            return ReadString("ASAP2.txt", out dataAvailable); // intentional not ReadString("OutputASAP2.txt")
        }

        /// <summary>
        /// GetProtocolOfConfiguration
        /// </summary>
        /// <param name="dataAvailable">OUT: True if the test data was available, false otherwise.</param>
        /// <returns>The ProtocolOfConfiguration.</returns>
        public string GetProtocolOfConfiguration(out bool dataAvailable)
        {
            return ReadString("ProtocolOfConfiguration.txt", out dataAvailable);
        }

        /// <summary>
        /// Only the first line is read. A missing file, an empty file or text that Boolean.Parse
        /// rejects all give false with dataAvailable false. Callers must check dataAvailable before
        /// trusting the result.
        /// </summary>
        private bool ReadBoolean(string fileName, out bool dataAvailable)
        {
            bool returnValue = false;
            dataAvailable = false;

            string fullPathname = getFilePath(fileName);
            // Both conditions must hold. With no directory set, the composed path is the separator
            // plus the file name, which points at the drive root. IsTestDataSet keeps such a file
            // from being used.
            if (File.Exists(fullPathname) && IsTestDataSet)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(fullPathname))
                    {
                        String line;
                        if ((line = sr.ReadLine()) != null)
                        {
                            // Boolean.Parse accepts "True" or "false" in any letter case, with
                            // surrounding whitespace. Anything else throws and ends up in the
                            // catch below.
                            returnValue = Boolean.Parse(line);
                            dataAvailable = true;
                        }
                    }
                }
                catch (Exception)
                {
                    dataAvailable = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// All lines are joined without separators, so a file holding the lines "ab" and "cd"
        /// returns "abcd". An empty file returns "" with dataAvailable false.
        /// </summary>
        private string ReadString(string fileName, out bool dataAvailable)
        {
            StringBuilder returnValue = new StringBuilder();
            dataAvailable = false;

            string fullPathname = getFilePath(fileName);
            if (File.Exists(fullPathname) && IsTestDataSet)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(fullPathname))
                    {
                        String line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            returnValue.Append(line);
                            // This is set inside the loop, so only a file with at least one line
                            // counts as available.
                            dataAvailable = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Unlike ReadBoolean, read failures are logged here. Text read before the
                    // failure is still returned, but dataAvailable is false.
                    Logger.LogException(e, "Exception while reading string from file {0}", new object[] { fileName });
                    dataAvailable = false;
                }
            }

            return returnValue.ToString();
        }

        private bool IsTestDataSet
        {
            get { return _sourceDirectory != ""; }
        }

        private string getFilePath(string fileName)
        {
            // Example: directory "C:\data" and "ECUInfo.txt" give "C:\data\ECUInfo.txt".
            return _sourceDirectory + Path.DirectorySeparatorChar + fileName;
        }
    }
}
