using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Tells if the software can provide the calibration files.
    /// 
    /// Its an explicit ON/OFF switch element. If its ON, MC-Setup must be given. Currently the "flash" function has NO dedicated controller
    /// available. This means that no files could be downloaded from the server (or even indirectly from release station!).
    /// </summary>
    public class FlashProgramming : IFlashProgramming
    {
        private List<IFlashMetaDataEntry> metaData = new List<IFlashMetaDataEntry>();

        private bool isAvailable;

        /// <summary>
        /// List of filenames to import within this setup
        /// </summary>
        private List<string> filenames = new List<string>();

        private string metaDataFile;

        /// <summary>
        /// Specifies if MC-Setup can be downloaded and uploaded seperately or only "together"
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return this.isAvailable;
            }
            set
            {
                this.isAvailable = value;
            }
        }

        /// <summary>
        /// List of filenames to import within this setup
        /// </summary>
        public IList<string> Filenames
        {
            get { return filenames; }
        }

        public IList<IFlashMetaDataEntry> MetaData
        {
            get { return metaData; }
        }

        public string MetaDataFilename
        {
            get { return metaDataFile; }
        }

        /// <summary>
        /// Repeated MetaData or Files elements replace the earlier lists. IsAvailable defaults to
        /// false.
        /// </summary>
        public void Load(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                string childName = node.Name;

                switch (childName)
                {
                    case "IsAvailable":
                        isAvailable = bool.Parse(node.InnerText);
                        break;
                    case "MetaData":
                        metaData.Clear();
                        foreach (XmlNode metaDataEntryNode in node.ChildNodes)
                        {
                            IFlashMetaDataEntry entry = new FlashMetaDataEntry();
                            // Every child of MetaData is cast to XmlElement, so a comment or
                            // whitespace node there would throw.
                            entry.Load((XmlElement)metaDataEntryNode);
                            metaData.Add(entry);
                        }
                        break;
                    case "Files":
                        filenames.Clear();
                        foreach (XmlNode filenameNode in node.ChildNodes)
                        {
                            if (filenameNode.Name == "File")
                            {
                                // This must be reset for each File so that the ContainsMetaData
                                // flag refers to the name in the same File element.
                                string fname = null;
                                foreach (XmlNode childNode in filenameNode.ChildNodes)
                                {
                                    var name = childNode.Name;
                                    switch (name)
                                    {
                                        case "FileName":
                                            filenames.Add(childNode.InnerText);
                                            fname = childNode.InnerText;
                                            break;
                                        case "ContainsMetaData":
                                            // The flag only takes effect if FileName comes before
                                            // it. Otherwise fname is still null and the metadata
                                            // filename is set to null. When several files are
                                            // flagged, the last one wins.
                                            if (bool.Parse(childNode.InnerText))
                                            {
                                                metaDataFile = fname;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}
