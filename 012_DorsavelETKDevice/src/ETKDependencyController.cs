using Dorsavel.HWConfiguration.Framework;
using System;
using System.Xml;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Controls the dependency for the ETK device.
    /// </summary>
    /// <typeparam name="TDeviceType">type of the device</typeparam>
    public class ETKDependencyController<TDeviceType> : DependencyControllerBase
    {
        /// <summary>
        /// The timer part of the XPath expression of the IOCS model
        /// </summary>
        const string xPathTimer = "ETK_XETK_DATA/TP_BLOB/TIMER_CFG/TIMER";
        /// <summary>
        /// The raster part of the XPath expression of the IOCS model
        /// </summary>
        const string xPathTimerRaster = "ETK_XETK_DATA/RASTERS/RASTER[QP_BLOB/ETK_XETK_SPECIFICS/ETK_XETK_SPECIFIC/TIMER='{0}']";
        /// <summary>
        /// The ETK initializer base, the class the ETK dependency controller is integrated into.
        /// </summary>
        ETKInitializerBase<TDeviceType> etkInitializer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ETKDependencyController{TDeviceType}"/> class.
        /// </summary>
        /// <param name="initializer">given ETK initializer base object.</param>
        public ETKDependencyController(ETKInitializerBase<TDeviceType> initializer)
            : base(initializer)
        {
            etkInitializer = initializer;
        }

        /// <summary>
        /// Synchronize the raster trigger with the timer trigger.
        /// Returns true, if no exception thrown.
        /// </summary>
        /// <param name="dataModelXml">The data modell xml.</param>
        /// <param name="xPath">The path.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="suggestedChanges">The suggested changes.</param>
        /// <param name="visMediator">The visualization mediator.</param>
        /// <returns>True, if no exception thrown.</returns>
        /// <exception cref="ArgumentException">Thrown when given arguments are not specified correctly</exception>
        public override bool CheckValue(string dataModelXml, string xPath, string oldValue, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator)
        {
            // Validation runs in the order of the parameters, so only the first failure is
            // reported even when several arguments are missing.
            if (string.IsNullOrEmpty(dataModelXml))
            {
                throw new ArgumentException(XETKStringTable.EmptyDataModel);
            }
            else if (string.IsNullOrEmpty(xPath))
            {
                throw new ArgumentException(XETKStringTable.EmptyXPath);
            }
            else if (visMediator == null)
            {
                throw new ArgumentNullException(XETKStringTable.EmptyVisMediator);
            }
            // The whole model is parsed on every call, so a malformed string fails here with an
            // XML exception rather than returning false.
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(dataModelXml);
            // The given path points at a child value such as TIMER_PERIOD, so its parent is the
            // element that tells which kind of node was edited. A path that matches nothing makes
            // the lookup return null and fails here.
            XmlNode selectedNode = xml.SelectSingleNode(xPath).ParentNode;
            // Only timer edits are synchronised; any other node falls through and is accepted
            // unchanged.
            if (selectedNode.Name == "TIMER")
            {
                XmlNode specificTimerNode = selectedNode;
                string specificTimerId = specificTimerNode.SelectSingleNode("TIMER_ID").InnerText;
                string specificTimerPeriod = specificTimerNode.SelectSingleNode("TIMER_PERIOD").InnerText;

                uint periodAsInt;
                // An empty, negative or non-numeric period fails the parse and the edit is
                // rejected without setting an error message.
                bool isValid = uint.TryParse(specificTimerPeriod, out periodAsInt);
                if (!isValid)
                {
                    return false;
                }
                const uint minPeriod = 10;
                const uint maxPeriod = 1000000;
                // Both bounds are inclusive, so 10 and 1000000 are accepted while 9 and 1000001
                // are rejected.
                if (periodAsInt < minPeriod || periodAsInt > maxPeriod)
                {
                    LastErrorMessage = string.Format(XETKStringTable.OutOfTimerTriggerRange, minPeriod, maxPeriod);
                    return false;
                }
                // Selects every raster whose specific timer reference equals this timer's id, for
                // example TIMER='2' for timer id 2. A timer with no rasters gives an empty set and
                // nothing is rewritten.
                string xPathTimerRasterCopy = string.Format(ETKDependencyController<TDeviceType>.xPathTimerRaster, specificTimerId);
                foreach (XmlNode rasterNode in xml.SelectNodes(xPathTimerRasterCopy))
                {
                    // adapt raster_min_time      
                    rasterNode.SelectSingleNode(" QP_BLOB/RASTER_MIN_TIME").InnerText = specificTimerPeriod;
                    // adapt minimal period number      
                    rasterNode.SelectSingleNode("MINIMAL_PERIOD_NO").InnerText = specificTimerPeriod;
                }
                // Rasters are rewritten in the parsed document, so the model has to be serialised
                // and stored back for the change to take effect.
                string newDataModel = xml.OuterXml;
                // save the adaptation in the base
                etkInitializer.SetDataModel(newDataModel);
                // The stored model is flagged as changed after it has been saved, so the
                // initializer picks up the adapted raster timing.
                etkInitializer.SignalGroupInfoModified = true;
            }
            return true;
        }

        /// <summary>
        /// Checks if the trigger of the timers and rasters are synchron
        /// </summary>
        /// <param name="dataModelXml">string of xml dataModel</param>
        /// <param name="suggestedChanges">suggested changes</param>
        /// <param name="visMediator">The visualization mediator</param>
        /// <returns>true if the triggers of timers and rasters are synchron</returns>
        public override bool CheckDataModel(string dataModelXml, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator)
        {
            // Performs the same timer-to-raster check over the whole model. Unlike the
            // single-value check, a null or empty string is not caught beforehand and goes
            // straight to the parser.
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(dataModelXml);
            foreach (XmlNode timerNode in xml.SelectNodes(xPathTimer))
            {
                string timerId = timerNode.SelectSingleNode("TIMER_ID").InnerText;
                string timerPeriod = timerNode.SelectSingleNode("TIMER_PERIOD").InnerText;
                string xPathTimerRasterCopy = string.Format(ETKDependencyController<TDeviceType>.xPathTimerRaster, timerId);
                //Check for rasters if trigger are equal
                foreach (XmlNode rasterNode in xml.SelectNodes(xPathTimerRasterCopy))
                {
                    string rasterMinTime = rasterNode.SelectSingleNode(" QP_BLOB/RASTER_MIN_TIME").InnerText;
                    // The comparison is textual, so "10" and "010" count as different even though
                    // they are the same number.
                    if (rasterMinTime != timerPeriod)
                    {
                        // The first mismatch ends the check, and the data manager is then not
                        // updated.
                        return false;
                    }
                    string minimalPeriodNo = rasterNode.SelectSingleNode("MINIMAL_PERIOD_NO").InnerText;
                    if (minimalPeriodNo != timerPeriod)
                    {
                        return false;
                    }
                }
            }
            // make valid value available to etkInitializer
            etkInitializer.UpdateDataManager();
            // Reaching this point means every raster matched its timer, or no timer or raster was
            // present.
            return true;
        }
    }
}
