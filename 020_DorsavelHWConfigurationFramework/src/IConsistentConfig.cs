/*
 * COM-visible extension of IConfig that passes configuration, data model, schema and visualization
 * as XML strings, with bool returns signalling success. A data model can be set initially,
 * replaced together with a schema, or removed by root name, and values are read by XPath.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorsavel.HWConfiguration.Framework
{
    [ComVisible(true)]
    public interface IConsistentConfig : IConfig
    {
        event InfoEventHandler CheckLoadedModel;

        String GetConfiguration();

        bool SetConfiguration(String xmlConfiguration);

        String GetDataModel(String rootName);

        bool SetInitialDataModel(String dataModelXml);

        bool SetDataModel(String dataModelXml, String schemaXml);

        /// <summary>
        /// Excluded from COM, so COM clients see only the two-argument overload without a
        /// dependency controller.
        /// </summary>
        [ComVisible(false)]
        bool SetDataModel(String dataModelXml, String schemaXml, IDependencyController dependencyController);

        bool RemoveDataModel(String rootName);


        bool SetVisualization(String visualizationXml);

        String GetVisualization();

        
        String GetDataModel();


        bool GetValue(String xPath, out String value);
    }
}
