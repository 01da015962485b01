using System;
using System.Xml;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Keeps timer periods within range and copies each timer's period into the rasters triggered
    /// by that timer.
    /// </summary>
    public class ETKDependencyController : DependencyControllerBase
    {
        /// <summary>
        /// Each TIMER node holds a TIMER_ID and a TIMER_PERIOD.
        /// </summary>
        private const string xPathTimer = "ETK_XETK_DATA/TP_BLOB/TIMER_CFG/TIMER";

        // There used to be /ETK_XETK_DATA/PARTITIONS/PARTITION/[QP_BLOB/ETK_XETK_QPS/ETK_XETK_MEAS_QP/TIMER='{0}']
        // but a new field "ETK_XETK_MEAS_QP/TIMER" was introduced that is not supported by ECU-Driver yet.
        // But there has to be only one raster per timer id that belongs to the signal group.
        // Therefore we change the xPath so that all rasters with the given trigger id is modified.
        private const string xPathTimerRaster = "ETK_XETK_DATA/RASTERS/RASTER[QP_BLOB/ETK_XETK_SPECIFICS/ETK_XETK_SPECIFIC/TIMER='{0}']";

        private ETKInitializerBase etkInitializer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ETKDependencyController"/> class.
        /// <param name="initializer">most likely XETKInitializer, initializes the XETK hardware configuration structure</param>
        /// </summary>
        public ETKDependencyController( ETKInitializerBase initializer )
            : base( initializer )
        {
            etkInitializer = initializer;
        }

        /// <summary>
        /// Checks modified value
        /// </summary>
        /// <param name="dataModelXml">The XML data model.</param>
        /// <param name="xPath">The XML path of the modified value.</param>
        /// <param name="oldValue">The old item value.</param>
        /// <param name="suggestedChanges">The suggested changes.</param>
        /// <param name="visMediator">The GUI component (enable/disable etc.)</param>
        /// <returns>True if modified value is accepted, otherwise false.</returns>
        public override bool CheckValue( string dataModelXml, string xPath, string oldValue, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator )
        {
            if( string.IsNullOrEmpty( dataModelXml ) )
            {
                throw new ArgumentException( XETKStringTable.EmptyDataModel );
            }

            if( string.IsNullOrEmpty( xPath ) )
            {
                throw new ArgumentException( XETKStringTable.EmptyXPath );
            }

            if( visMediator == null )
            {
                throw new ArgumentNullException( XETKStringTable.EmptyVisMediator );
            }

            XmlDocument model = new XmlDocument();
            model.LoadXml( dataModelXml );

            // The edited node is a child of the element it belongs to, so the parent identifies
            // which structure was changed.
            XmlNode parentNode = model.SelectSingleNode( xPath ).ParentNode;

            // Only edits inside a TIMER element trigger the range check and the raster update.
            // Every other edit is accepted unchanged.
            if( parentNode.Name == "TIMER" )
            {
                // Now check, whether the used timer is a used in a raster.
                // If yes, the value in the raster changes to optain consistency. Also when recalculating, the timer gets updated correctly.
                XmlNode timerNode = parentNode;
                string timerId = timerNode.SelectSingleNode( "TIMER_ID" ).InnerText;
                string timerPeriod = timerNode.SelectSingleNode( "TIMER_PERIOD" ).InnerText;
                uint newTriggerValue;

                // A period that is not a non-negative integer is rejected without setting an error
                // message.
                if( !uint.TryParse( timerPeriod, out newTriggerValue ) )
                {
                    return false; // TryParse cannot succeed
                }

                // The allowed range is 10 to 1000000 inclusive. The same bounds are passed to the
                // error message.
                if( newTriggerValue < 10 || newTriggerValue > 1000000 )
                {
                    LastErrorMessage = string.Format( XETKStringTable.OutOfTimerTriggerRange, 10, 1000000 );
                    return false;
                }

                // Every raster triggered by this timer ID gets the period as both its minimal time
                // and its minimal period number. The period is copied as the original text.
                string path2 = string.Format( xPathTimerRaster, timerId );
                foreach( XmlNode node in model.SelectNodes( path2 ) )
                {
                    node.SelectSingleNode( " QP_BLOB/RASTER_MIN_TIME" ).InnerText = timerPeriod;
                    node.SelectSingleNode( "MINIMAL_PERIOD_NO" ).InnerText = timerPeriod;
                }

                string xml = model.OuterXml;

                // The model is stored only after every matching raster has been updated.
                etkInitializer.SetDataModel( xml );

                // Raster contents changed, so the signal group info is flagged as modified.
                etkInitializer.SignalGroupInfoModified = true;
            }

            return true;
        }

        /// <summary>
        /// This is the deprecated implementation of the method CheckVaue(...)
        /// This method is not used in this implementation because it contains already implemented restrictions for raster plugins.
        /// The restriction for dependend values is checked in CheckValue( ... ).
        /// </summary>
        public bool DeprecatedCheckValue( string dataModelXml, string xPath, string oldValue, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator )
        {
            // Always accepts.
            return true;
        }

        /// <summary>
        /// Checks modified data model, called from GUI e.g. when project is going to be saved
        /// </summary>
        /// <param name="dataModelXml">The XML data model.</param>
        /// <param name="suggestedChanges">The suggestion dictionary. To provide suggested changes (Element, Message)</param>
        /// <param name="visMediator">The GUI component (enable/disable etc.)</param>
        /// <returns>True if modified data model (Hardware configuration) is accepted, otherwise false.</returns>
        public override bool CheckDataModel( string dataModelXml, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator )
        {
            // Rejects the model as soon as any raster differs from its timer's period in either
            // field. This is the same consistency that CheckValue establishes.
            XmlDocument model = new XmlDocument();
            model.LoadXml( dataModelXml );

            foreach( XmlNode timerNode in model.SelectNodes( xPathTimer ) )
            {
                string timerId = timerNode.SelectSingleNode( "TIMER_ID" ).InnerText;
                string timerPeriod = timerNode.SelectSingleNode( "TIMER_PERIOD" ).InnerText;

                string path2 = string.Format( xPathTimerRaster, timerId );
                foreach( XmlNode node in model.SelectNodes( path2 ) )
                {
                    if( node.SelectSingleNode( " QP_BLOB/RASTER_MIN_TIME" ).InnerText != timerPeriod )
                    {
                        return false;
                    }

                    if( node.SelectSingleNode( "MINIMAL_PERIOD_NO" ).InnerText != timerPeriod )
                    {
                        return false;
                    }
                }
            }

            // Reached only when every timer and its rasters agree.
            etkInitializer.UpdateDataManager();

            return true;
        }

    }

}
