/*
 * Reads a page switch method from XML: a sorted list of supported versions and up to five nested
 * parts (autostart behavior, mailbox, OCT, OMD and EBC). Each part is built by its own class and
 * filled by that class's Load. Load dispatches on the exact name of each direct child. A part
 * whose element is missing stays null, and a repeated element replaces the part built before.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class PageSwitchMethod : IPageSwitchMethod
    {
        private uint[] _supportedVersions;
        private AutostartBehavior _autostartBehavior;
        private PageSwitchMailbox _pageSwitchMbx;
        private PsmOct _oct;
        private PsmOmd _omd;
        private PsmEbc _ebc;

        public uint[] SupportedVersions
        {
            get { return _supportedVersions; }
        }

        public IAutostartBehavior AutostartBehavior
        {
            get { return _autostartBehavior; }
        }

        public IPageSwitchMailbox PageSwitchMailbox
        {
            get { return _pageSwitchMbx; }
        }

        public IPsmOct OCT
        {
            get { return _oct; }
        }

        public IPsmOmd OMD
        {
            get { return _omd; }
        }

        public IPsmEbc EBC
        {
            get { return _ebc; }
        }

        public void Load(XmlElement element)
        {
            foreach (XmlNode child in element.ChildNodes)
            {
                string childName = child.Name;
                if (childName == "VersionRestriction")
                {

                    List<uint> supportedVersionns = new List<uint>();
                    foreach (XmlNode supportedVersion in child.ChildNodes)
                    {
                        // Entries are parsed as int and then cast to uint; entries not named
                        // SupportedVersion, or that do not parse, are dropped.
                        if (supportedVersion.Name == "SupportedVersion" && int.TryParse(supportedVersion.InnerText, out var version))
                        {
                            supportedVersionns.Add((uint)version);
                        }
                    }
                    // Sorted ascending, so versions 5 and 2 give the array 2, 5; an empty
                    // restriction gives an empty array, and with no VersionRestriction element at
                    // all the array stays null.
                    supportedVersionns.Sort();
                    _supportedVersions = supportedVersionns.ToArray();
                }
                else if (childName == "AutostartBehavior")
                {
                    // A new object is created and loaded for each matching element, so no state
                    // from a previously built part carries over.
                    _autostartBehavior = new AutostartBehavior();
                    _autostartBehavior.Load((XmlElement)child);
                }
                else if (childName == "Mailbox")
                {
                    // This is the same PageSwitchMailbox type that can be read on its own, so its
                    // defaults of true for both flags apply when the element leaves them out.
                    _pageSwitchMbx = new PageSwitchMailbox();
                    _pageSwitchMbx.Load((XmlElement)child);
                }
                else if (childName == "OCT")
                {
                    _oct = new PsmOct();
                    _oct.Load((XmlElement)child);
                }
                else if (childName == "OMD")
                {
                    _omd = new PsmOmd();
                    _omd.Load((XmlElement)child);
                }
                else if (childName == "EBC")
                {
                    _ebc = new PsmEbc();
                    _ebc.Load((XmlElement)child);
                }
            }
        }
    }
}
