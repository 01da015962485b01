/*
 * Groups the trigger capabilities read from one XML element: an availability flag, a base address,
 * timer, hardware, stim-event and trace triggers, and whether timer and hardware triggers may be
 * mixed. Load dispatches on each element child's name, parsing flags directly and handing the
 * other elements to a new sub-object's own Load. The properties expose the results read-only
 * through interfaces, so Load is the only way to set them.
 */
using System.Xml;
using System.Xml.Serialization;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// This class represents the xetk trigger layout class. 
    /// It contains all available trigger items as xetk properties.
    /// </summary>
    public class TriggerLayout : ITriggerLayout
    {
        private bool isAvailable;

        /// <summary>
        /// Each sub-object stays null until its element appears, so callers must check the property
        /// before use.
        /// </summary>
        private BaseAddress baseAddress;

        private TimerTrigger timerTrigger;

        private HardwareTrigger hardwareTrigger;

        private StimEvent stimEvent;

        private TraceTrigger traceTrigger;

        /// <summary>
        /// Defaults to true; only a TimerHardwareMixSupported element with false changes it.
        /// </summary>
        private bool timerHardwareMixSupported = true;

        public bool IsAvailable
        {
            // False unless an IsAvailable element sets it.
            get { return this.isAvailable; }
        }

        public IBaseAddress BaseAddress
        {
            get { return baseAddress; }
        }

        public ITimerTrigger TimerTrigger
        {
            get { return this.timerTrigger; }
        }

        public IHardwareTrigger HardwareTrigger
        {
            get { return hardwareTrigger; }
        }

        public IStimEvent StimEvent
        {
            get { return this.stimEvent; }
        }

        public ITraceTrigger TraceTrigger
        {
            get { return traceTrigger; }
        }

        public bool TimerHardwareMixSupported
        {
            get { return this.timerHardwareMixSupported; }
        }
        #region Load

        /// <summary>
        /// The method deserializes and loads the data 
        /// into a Trigger Layout object.
        /// </summary>
        /// <param name="pTriggerLayoutElement">
        ///     xml root element that define a TriggerLayout object.
        /// </param>
        public void Load(XmlElement pTriggerLayoutElement)
        {
            foreach (XmlNode vpNode in pTriggerLayoutElement.ChildNodes)
            {
                // Non-element children are skipped, and unknown element names fall out of the
                // switch, so they are ignored.
                if (vpNode.NodeType == XmlNodeType.Element)
                {
                    switch (((XmlElement)vpNode).Name)
                    {
                        #region supported parameters

                        case "IsAvailable":
                            // bool.Parse throws FormatException on text other than true or false
                            // in any letter case.
                            isAvailable = bool.Parse(vpNode.InnerText);
                            break;

                        case "BaseAddress":
                            baseAddress = new BaseAddress();
                            baseAddress.Load((XmlElement)vpNode);
                            break;

                        case "TimerTrigger":
                            // A repeated element creates a fresh instance each time, so the last
                            // occurrence in the document wins.
                            timerTrigger = new TimerTrigger();
                            timerTrigger.Load((XmlElement)vpNode);
                            break;

                        case "HardwareTrigger":
                            hardwareTrigger = new HardwareTrigger();
                            hardwareTrigger.Load((XmlElement)vpNode);
                            break;

                        case "StimEvent":
                            stimEvent = new StimEvent();
                            stimEvent.Load((XmlElement)vpNode);
                            break;

                        case "TraceTrigger":
                            traceTrigger = new TraceTrigger();
                            traceTrigger.Load((XmlElement)vpNode);
                            break;

                        case "TimerHardwareMixSupported":
                            timerHardwareMixSupported = bool.Parse(vpNode.InnerText);
                            break;
                        #endregion supported parameters

                    }
                }
            }
        }
        #endregion Load
    }
}
