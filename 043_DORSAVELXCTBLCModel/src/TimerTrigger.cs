using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// This class defines the xetk timer trigger.
    /// </summary>
    public class TimerTrigger : ITimerTrigger
    {
        public bool IsAvailable { get; set; }

        public ushort MaxLines { get; set; }

        /// <summary>
        /// Minimum rate for triggering
        /// </summary>
        [XmlIgnore()]
        public IRate Rate
        {
            get { return this.RateInternal; }
            set { this.RateInternal = (Rate)value; }
        }

        /// <summary>
        /// Public and concrete only so XmlSerializer can write it; SerializeToXml strips the
        /// Internal suffix from the name.
        /// </summary>
        public Rate RateInternal { get; set; }

        [XmlIgnore()]
        public IDefaultTimerTrigger[] DefaultTimerTriggers
        {
            // The array is returned directly through array covariance, so callers get the same
            // backing array, not a copy.
            get
            {
                IDefaultTimerTrigger[] defaultTimerTriggers = DefaultTimerTriggersInternal;
                return defaultTimerTriggers;
            }
        }
        /// <summary>
        /// Starts as an empty array, so DefaultTimerTriggers is never null unless someone sets it
        /// to null.
        /// </summary>
        public DefaultTimerTrigger[] DefaultTimerTriggersInternal { get; set; }
        = new DefaultTimerTrigger[0];
        /// <summary>
        /// The method deserializes and loads the data 
        /// into a timer trigger object.
        /// </summary>
        /// <param name="pTimerTriggerElement">
        ///     xml root element that define a timer trigger object.
        /// </param>
        public void Load(XmlElement pTimerTriggerElement)
        {
            foreach (XmlNode vpNode in pTimerTriggerElement.ChildNodes)
            {
                if (vpNode.NodeType == XmlNodeType.Element)
                {
                    switch (((XmlElement)vpNode).Name)
                    {
                        #region supported parameters

                        case "IsAvailable":
                            this.IsAvailable = bool.Parse(vpNode.InnerText);
                            break;

                        case "MaxLines":
                            this.MaxLines = ushort.Parse(vpNode.InnerText);
                            break;

                        // Rate stays null when the element is missing.
                        case "Rate":
                            Rate rate = new Rate();
                            rate.Load((XmlElement)vpNode);
                            this.RateInternal = rate;
                            break;

                        case "DefaultTriggers":
                            LoadDefaultTriggers(vpNode);
                            break;

                        #endregion supported parameters

                        default:
                            // ignore this element
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only direct Trigger children are read. An empty DefaultTriggers element replaces the
        /// list with an empty array.
        /// </summary>
        private void LoadDefaultTriggers(XmlNode node)
        {
            var list = new List<DefaultTimerTrigger>();
            foreach (XmlNode child in node.SelectNodes("Trigger"))
            {
                var trig = new DefaultTimerTrigger();
                trig.Load(child);
                list.Add(trig);
            }
            this.DefaultTimerTriggersInternal = list.ToArray();
        }

        /// <summary>
        /// The method serializes the timer trigger object 
        /// to xml without the internal name suffixes.
        /// </summary>
        /// <returns>xml string of the timer trigger object.</returns>
        public string SerializeToXml()
        {
            // Removes every "Internal" in the XML text, element values included, not just the
            // property names. Renaming fields or data that contain that word would change the
            // output.
            return FunctionLibrary.OhiDataTransformer.DataModelToXml<TimerTrigger>(this).Replace("Internal", "");
        }
    }
}
