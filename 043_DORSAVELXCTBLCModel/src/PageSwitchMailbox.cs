/*
 * Reads the page switch mailbox settings from XML: an availability flag, a register page switch
 * support flag and a sorted list of supported version numbers. Both flags start as true, and
 * SupportedVersions stays null until a VersionRestriction element is read.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class PageSwitchMailbox : IPageSwitchMailbox
    {
        private uint[] supportedVersions;
        private bool isAvailable = true;
        private bool registerPageSwitchSupport = true;

        public uint[] SupportedVersions
        {
            get { return supportedVersions; }
        }

        public bool IsAvailable
        {
            get { return isAvailable; }
            set { isAvailable = value; }
        }

        public bool RegisterPageSwitchSupport
        {
            get { return registerPageSwitchSupport; }
            set { registerPageSwitchSupport = value; }
        }

        public void Load(XmlElement element)
        {
            foreach (XmlNode child in element.ChildNodes)
            {
                string childName = child.Name;
                if (childName == "IsAvailable")
                {
                    isAvailable = bool.Parse(child.InnerText);
                }
                else if (childName == "VersionRestriction")
                {

                    // A fresh list is built each time, so a second VersionRestriction element
                    // replaces the earlier array instead of adding to it.
                    List<uint> supportedVersionns = new List<uint>();
                    foreach (XmlNode supportedVersion in child.ChildNodes)
                    {
                        // Entries that are not named SupportedVersion or that are not a valid
                        // unsigned number, such as -1 or plain text, are skipped without error.
                        if (supportedVersion.Name == "SupportedVersion" && uint.TryParse(supportedVersion.InnerText, out var version))
                        {
                            supportedVersionns.Add(version);
                        }
                    }
                    // Sorted ascending, so versions 3, 1 and 2 in the XML give the array 1, 2, 3;
                    // an empty restriction gives an empty array.
                    supportedVersionns.Sort();
                    supportedVersions = supportedVersionns.ToArray();
                }
                else if (childName == "RegisterPageSwitchSupport")
                {
                    registerPageSwitchSupport = bool.Parse(child.InnerText);
                }
            }
        }
    }
}
