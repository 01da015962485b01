/*
 * Holds the memory layout capabilities read from XML. Load walks the element children of the given
 * node and hands Type, Access, Address, Distab and TraceWindows to fresh sub-objects, each loading
 * its own child element, while IsAvailable and MaxLines are parsed in place. Missing children keep
 * their defaults of false, 0 or null, unknown names are ignored, and a repeated name lets the
 * later element replace the earlier one.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class MemoryLayout:IMemoryLayout
    {
        private bool isAvailableField;

        /// <summary>
        /// Filled from MaxLines through UInt16.Parse, so the text must be a whole number from 0 to
        /// 65535 or parsing throws.
        /// </summary>
        private ushort maxLinesField;

        private IMemoryLayoutType typeField;

        private IMemoryLayoutAccess accessField;

        private IMemoryLayoutAddress addressField;

        private IDistabLocations distab;

        private ITraceWindows traceWindows;

        /// <remarks/>
        public bool IsAvailable
        {
            get
            {
                return this.isAvailableField;
            }
            set
            {
                this.isAvailableField = value;
            }
        }

        /// <remarks/>
        public ushort MaxLines
        {
            get
            {
                return this.maxLinesField;
            }
            set
            {
                this.maxLinesField = value;
            }
        }

        /// <remarks/>
        public IMemoryLayoutType Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public IMemoryLayoutAccess Access
        {
            get
            {
                return this.accessField;
            }
            set
            {
                this.accessField = value;
            }
        }

        /// <remarks/>
        public IMemoryLayoutAddress Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        /// <remarks/>
        public IDistabLocations Distab
        {
            get
            {
                return this.distab;
            }
            set
            {
                this.distab = value;
            }
        }

        /// <remarks/>
        public ITraceWindows TraceWindows
        {
            get
            {
                return this.traceWindows;
            }
            set
            {
                this.traceWindows = value;
            }
        }

        /// <summary>
        /// Only element nodes are considered, so comments and whitespace between children never
        /// reach the casts to XmlElement below. Sub-objects are loaded before being assigned,
        /// except TraceWindows, which is stored in the field first and loaded afterwards.
        /// </summary>
        public void Load(System.Xml.XmlElement pMemoryLayoutElement)
        {
            string name = string.Empty;

            foreach (XmlNode node in pMemoryLayoutElement.ChildNodes)
            {
                if (node.NodeType == System.Xml.XmlNodeType.Element)
                {
                    name = ((System.Xml.XmlElement)node).Name;

                    switch (name)
                    {
                        case "IsAvailable":
                            // Boolean.Parse accepts only "True" or "False" in any letter case,
                            // with optional surrounding whitespace. Other text such as "1" throws
                            // FormatException.
                            this.IsAvailable = Boolean.Parse(node.InnerText);
                            break;
                        case "MaxLines":
                            this.MaxLines = UInt16.Parse(node.InnerText);
                            break;
                        case "Type":
                            MemoryLayoutType type = new MemoryLayoutType();
                            type.Load((System.Xml.XmlElement)node);
                            this.Type = type;
                            break;
                        case "Access":
                            MemoryLayoutAccess access = new MemoryLayoutAccess();
                            access.Load((System.Xml.XmlElement)node);
                            this.Access = access;
                            break;
                        case "Address":
                            MemoryLayoutAddress address = new MemoryLayoutAddress();
                            address.Load((System.Xml.XmlElement)node);
                            this.Address = address;
                            break;
                        case "Distab":
                            DistabLocations distab = new DistabLocations();
                            distab.Load((System.Xml.XmlElement)node);
                            // Writing the field directly has the same effect as the Distab
                            // property, whose setter only stores the value.
                            this.distab = distab;
                            break;
                        case "TraceWindows":
                            // Like the other sections, a repeated TraceWindows element replaces
                            // the earlier object.
                            traceWindows = new TraceWindows();
                            traceWindows.Load((System.Xml.XmlElement)node);
                            break;
                    }
                }
            }
        }
    }
}
