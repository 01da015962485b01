/*
 * Reads overlay layout capabilities from XML: whether the layout is available, whether a fixed
 * layout is supported, and a list of calibration method names that are not supported.
 * SupportsCalibrationMethod answers queries against that list once Load has filled it.
 */
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class OverlayLayout : IOverlayLayout
    {
        /// <summary>
        /// Defaults to true, so a fixed layout counts as supported unless the XML says otherwise;
        /// isAvailable defaults to false.
        /// </summary>
        private bool isFixedLayoutSupported = true;
        private bool isAvailable;
        private readonly List<string> _notSupportedCalibrationMethods = new List<string>();

        public bool IsAvailable
        {
            get { return isAvailable; }
        }

        public bool IsFixedLayoutSupported
        {
            get { return isFixedLayoutSupported; }
        }

        public bool SupportsCalibrationMethod(string calibrationMethodName)
        {
            // The match is exact and case-sensitive; any name not in the list counts as supported,
            // including every name before Load runs.
            return !_notSupportedCalibrationMethods.Contains(calibrationMethodName);
        }

        public void Load(XmlElement pOverlayLayoutElement)
        {
            foreach (XmlNode childNode in pOverlayLayoutElement.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    string name = ((XmlElement)childNode).Name;
                    if (name == "IsAvailable")
                    {
                        isAvailable = bool.Parse(childNode.InnerText);
                    }
                    else if (name == "IsFixedLayoutSupported")
                    {
                        isFixedLayoutSupported = bool.Parse(childNode.InnerText);
                    }
                    else if (name == "NotSupportedCalibrationMethods")
                    {
                        // Only direct children named CalibrationMethod are taken, and the list is
                        // never cleared, so a second Load adds to the names already held.
                        var pWARList = childNode.SelectNodes("CalibrationMethod");

                        foreach (XmlNode pWAR in pWARList)
                        {
                            _notSupportedCalibrationMethods.Add(pWAR.InnerText);
                        }
                    }
                }
            }
        }
    }
}
