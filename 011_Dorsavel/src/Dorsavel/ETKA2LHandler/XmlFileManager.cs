/*
 * Maps a consistency-file id and an AML version to the text of an XSLT stylesheet or XSD schema
 * that is embedded as a manifest resource, so callers get the markup as a string without touching
 * the file system. GetTransformation and GetSchema each run a two-level switch. The outer switch
 * is on the id, compared against Ak2ConsistencyFiles members cast to uint, and the inner one is on
 * the AMLVersion. The chosen resource-name constant goes to GetEmbeddedResourceXML, which reads
 * the whole resource into a string. Several versions share one resource, so a new AMLVersion
 * member must be added to each inner switch that should accept it. An id or version with no
 * matching case, or a name that matches no resource, ends in null, so callers must check the
 * result.
 */
using System.IO;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Reflection;
using Dorsavel.QuaneRix;

namespace Dorsavel.ETKA2LHandler
{
    /// <summary>
    /// Holds no mutable state, only constant resource names. Each call opens and reads its resource
    /// again and nothing is cached, so repeated calls for the same pair repeat the read.
    /// </summary>
    public static class XmlFileManager
    {
        #region Constants

        // embedded resources
        private const string DATAMODELV1_0_1TRANSFORMATION        = "Dorsavel.ETKA2LHandler.Xslt.CompleteEtkIfDataModelV1.0.1.xslt";
        /// <summary>
        /// Data-model stylesheets. Each value is a full dotted manifest resource name and must
        /// match the embedded name exactly, or the lookup returns null. Versions 2.2.0 to 2.7.0
        /// share the V2.2.0 file, 2.8.0 to 2.10.0 share the V2.3.0 file, and 2.11.0 uses the
        /// unversioned file.
        /// </summary>
        private const string DATAMODELV1_1_0TRANSFORMATION        = "Dorsavel.ETKA2LHandler.Xslt.CompleteEtkIfDataModelV1.1.0.xslt";
        private const string DATAMODELV1_2_0TRANSFORMATION        = "Dorsavel.ETKA2LHandler.Xslt.CompleteEtkIfDataModelV1.2.0.xslt";
        private const string DATAMODELV1_3_0TRANSFORMATION        = "Dorsavel.ETKA2LHandler.Xslt.CompleteEtkIfDataModelV1.3.0.xslt";        
        private const string DATAMODELV2_0_0TRANSFORMATION        = "Dorsavel.ETKA2LHandler.Xslt.CompleteEtkIfDataModelV2.0.0.xslt";
        private const string DATAMODELV2_1_0TRANSFORMATION        = "Dorsavel.ETKA2LHandler.Xslt.CompleteEtkIfDataModelV2.1.0.xslt";
        private const string DATAMODELV2_2_0TRANSFORMATION        = "Dorsavel.ETKA2LHandler.Xslt.CompleteEtkIfDataModelV2.2.0.xslt";
        private const string DATAMODELV2_3_0TRANSFORMATION        = "Dorsavel.ETKA2LHandler.Xslt.CompleteEtkIfDataModelV2.3.0.xslt";
        private const string DATAMODELCOMPLETETRANSFORMATION      = "Dorsavel.ETKA2LHandler.Xslt.CompleteEtkIfDataModel.xslt";        
        /// <summary>
        /// Chosen only when the version is AMLunknown. The data-model schema has no old-format
        /// counterpart and gives AMLunknown the V1.1.0 schema instead.
        /// </summary>
        private const string DATAMODELOLDETKTRANSFORMATION        = "Dorsavel.ETKA2LHandler.Xslt.OldEtkDataModel.xslt";
  
        /// <summary>
        /// Data-model schemas, grouped by version exactly as the stylesheets above, except for
        /// AMLunknown.
        /// </summary>
        private const string DATAMODELV1_0_1XSDSCHEMA             = "Dorsavel.ETKA2LHandler.Xsd.CompleteEtkIfDataModelV1.0.1.xsd";
        private const string DATAMODELV1_1_0XSDSCHEMA             = "Dorsavel.ETKA2LHandler.Xsd.CompleteEtkIfDataModelV1.1.0.xsd";
        private const string DATAMODELV1_2_0XSDSCHEMA             = "Dorsavel.ETKA2LHandler.Xsd.CompleteEtkIfDataModelV1.2.0.xsd";
        private const string DATAMODELV1_3_0XSDSCHEMA             = "Dorsavel.ETKA2LHandler.Xsd.CompleteEtkIfDataModelV1.3.0.xsd";  
        private const string DATAMODELV2_0_0XSDSCHEMA             = "Dorsavel.ETKA2LHandler.Xsd.CompleteEtkIfDataModelV2.0.0.xsd";
        private const string DATAMODELV2_1_0XSDSCHEMA             = "Dorsavel.ETKA2LHandler.Xsd.CompleteEtkIfDataModelV2.1.0.xsd";
        private const string DATAMODELV2_2_0XSDSCHEMA             = "Dorsavel.ETKA2LHandler.Xsd.CompleteEtkIfDataModelV2.2.0.xsd";
        private const string DATAMODELV2_3_0XSDSCHEMA             = "Dorsavel.ETKA2LHandler.Xsd.CompleteEtkIfDataModelV2.3.0.xsd";
        private const string DATAMODELCOMPLETEXSDSCHEMA           = "Dorsavel.ETKA2LHandler.Xsd.CompleteEtkIfDataModel.xsd";

        /// <summary>
        /// Memory-segment stylesheets: the first serves every versioned member, and the OldEtk one
        /// serves only AMLunknown.
        /// </summary>
        private const string MEMORYSEGMENTSTRANSFORMATION         = "Dorsavel.ETKA2LHandler.Xslt.MemorySegments.xslt";
        private const string MEMORYSEGMENTSOLDETKTRANSFORMATION   = "Dorsavel.ETKA2LHandler.Xslt.OldEtkMemorySegments.xslt";
        
        /// <summary>
        /// Memory-segment schemas split at 2.3.0, unlike their stylesheets. Versions up to 2.2.1
        /// and AMLunknown get the V1.0.1 file, and versions from 2.3.0 on get the unversioned file.
        /// </summary>
        private const string MEMORYSEGMENTSV1_0_1XSDSCHEMA        = "Dorsavel.ETKA2LHandler.Xsd.MemorySegmentsV1.0.1.xsd";
        private const string MEMORYSEGMENTSXSDSCHEMA              = "Dorsavel.ETKA2LHandler.Xsd.MemorySegments.xsd";

        
        /// <summary>
        /// Bypass and calibration-handle resources are the same for every listed version,
        /// AMLunknown included.
        /// </summary>
        private const string BYPASSTRANSFORMATION                 = "Dorsavel.ETKA2LHandler.Xslt.BypassMeasurements.xslt";
        private const string BYPASSXSDSCHEMA                      = "Dorsavel.ETKA2LHandler.Xsd.BypassInfo.xsd";

        private const string CALIBRATIONHANDLESTRANSFORMATION     = "Dorsavel.ETKA2LHandler.Xslt.CalibrationHandles.xslt";
        private const string CALIBRATIONHANDLESXSDSCHEMA          = "Dorsavel.ETKA2LHandler.Xsd.CalibrationHandles.xsd";

        /// <summary>
        /// Project-data resources are returned for their id without the AML version being examined.
        /// </summary>
        private const string XCT_PROJECT_DATA_TRANSFORMATION      = "Dorsavel.ETKA2LHandler.Xslt.XctProjectData.xslt";
        private const string XCT_PROJECT_DATA_VALIDATION          = "Dorsavel.ETKA2LHandler.Xslt.XctProjectData.xsd";

        /// <summary>
        /// Measurements have a schema in GetSchema but no case in GetTransformation.
        /// </summary>
        private const string MEASUREMENTXSDSCHEMA                 = "Dorsavel.ETKA2LHandler.Xsd.Measurements.xsd";
        /// <summary>
        /// Schemas that GetSchema returns for ids one below XCTPROJECTDATA or XCPEVENTS. They are
        /// grouped per version in the same pattern as the data-model schemas.
        /// </summary>
        private const string INCADATAMODELV1_0_1XSDSCHEMA         = "Dorsavel.ETKA2LHandler.Xsd.INCADataModelV1.0.1.xsd";      
        private const string INCADATAMODELV1_1_0XSDSCHEMA         = "Dorsavel.ETKA2LHandler.Xsd.INCADataModelV1.1.0.xsd";
        private const string INCADATAMODELV1_2_0XSDSCHEMA         = "Dorsavel.ETKA2LHandler.Xsd.INCADataModelV1.2.0.xsd";
        private const string INCADATAMODELV1_3_0XSDSCHEMA         = "Dorsavel.ETKA2LHandler.Xsd.INCADataModelV1.3.0.xsd";
        private const string INCADATAMODELV2_0_0XSDSCHEMA         = "Dorsavel.ETKA2LHandler.Xsd.INCADataModelV2.0.0.xsd";
        private const string INCADATAMODELV2_1_0XSDSCHEMA         = "Dorsavel.ETKA2LHandler.Xsd.INCADataModelV2.1.0.xsd";
        private const string INCADATAMODELV2_2_0XSDSCHEMA         = "Dorsavel.ETKA2LHandler.Xsd.INCADataModelV2.2.0.xsd";
        private const string INCADATAMODELV2_3_0XSDSCHEMA         = "Dorsavel.ETKA2LHandler.Xsd.INCADataModelV2.3.0.xsd";
        private const string INCADATAMODELCOMPLETEXSDSCHEMA       = "Dorsavel.ETKA2LHandler.Xsd.INCADataModel.xsd";

        /// <summary>
        /// Used only by GetTransformation, which ignores the version for this id.
        /// </summary>
        private const string XCPEVENTSTRANSFORMATION              = "Dorsavel.ETKA2LHandler.Xslt.XcpEvents.xslt";
        
        #endregion

        #region Methodes

        /// <summary>
        /// Reads a manifest resource as one string and returns null when no resource of that name
        /// exists. The method does not throw for a missing name, so a misspelled constant only
        /// shows up as a null result further on.
        /// </summary>
        public static string GetEmbeddedResourceXML(string resourceName)
        {
            // GetCallingAssembly is the assembly of the method that called this one. Calls from
            // GetTransformation and GetSchema therefore search this assembly, while an outside
            // caller passing its own name searches the caller's assembly instead.
            Stream resourceStream = System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceStream(resourceName);

            string processedFile = null;
            // A null stream means the name matched no resource, and processedFile then stays null.
            if (resourceStream != null)
            {
                // StreamReader decodes as UTF-8 unless a byte-order mark says otherwise, so any
                // encoding named in an XML declaration inside the resource is not consulted here.
                StreamReader reader = new StreamReader(resourceStream);
                processedFile = reader.ReadToEnd();
                // Disposing the reader also closes the resource stream it wraps, so resourceStream
                // needs no separate close.
                reader.Dispose();
            }

            return processedFile;
        }
        
        /// <summary>
        /// Returns the XSLT text for an id and an AML version, or null when no case matches.
        /// Example: DATAMODEL with version 2.5.0 falls through the shared labels to the V2.2.0
        /// stylesheet, while 2.9.0 reaches the V2.3.0 one and AMLunknown the old-format one.
        /// </summary>
        public static string GetTransformation(uint id, AMLVersion amlVersion)
        {
            // The id arrives as a uint, so each label casts an Ak2ConsistencyFiles member. Any
            // value matching no label reaches default and ends at return null.
            switch (id)
            {
                case (uint)Ak2ConsistencyFiles.DATAMODEL:
                    // Versions 1.0.1 to 2.1.0 each have their own stylesheet, and later versions
                    // are grouped. A new version must be placed under the group label whose
                    // stylesheet fits it, or it falls to default and returns null.
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:
                            return GetEmbeddedResourceXML(DATAMODELV1_0_1TRANSFORMATION);
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:
                            return GetEmbeddedResourceXML(DATAMODELV1_1_0TRANSFORMATION);
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:
                            return GetEmbeddedResourceXML(DATAMODELV1_2_0TRANSFORMATION);
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:
                            return GetEmbeddedResourceXML(DATAMODELV1_3_0TRANSFORMATION);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:
                            return GetEmbeddedResourceXML(DATAMODELV2_0_0TRANSFORMATION);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:
                            return GetEmbeddedResourceXML(DATAMODELV2_1_0TRANSFORMATION);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:                       
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                            // This group matches the one GetSchema uses for data-model schemas, so
                            // each version in it gets a stylesheet and schema of the same
                            // generation.
                            return GetEmbeddedResourceXML(DATAMODELV2_2_0TRANSFORMATION);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:
                            return GetEmbeddedResourceXML(DATAMODELV2_3_0TRANSFORMATION);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                            return GetEmbeddedResourceXML(DATAMODELCOMPLETETRANSFORMATION);
                        case AMLVersion.AMLunknown:
                            // for old .ETK files where AML version can't be determined
                            return GetEmbeddedResourceXML(DATAMODELOLDETKTRANSFORMATION);
                        // An AMLVersion member not listed here breaks out of the inner switch,
                        // then out of the outer one, and the method returns null.
                        default:
                            break;
                    }
                    break;
                // Every versioned member shares one stylesheet. Only AMLunknown gets the
                // old-format one.
                case (uint)Ak2ConsistencyFiles.MEMORYSEGMENTS:
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                            return GetEmbeddedResourceXML(MEMORYSEGMENTSTRANSFORMATION);
                        case AMLVersion.AMLunknown:
                            // for old .ETK files where AML version can't be determined
                            return GetEmbeddedResourceXML(MEMORYSEGMENTSOLDETKTRANSFORMATION);
                        default:
                            break;
                    }
                    break;
                // Every listed member, AMLunknown included, yields the same stylesheet, so in
                // practice only an unlisted version value leads to null here.
                case (uint)Ak2ConsistencyFiles.BYPASS:
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                        case AMLVersion.AMLunknown:
                            return GetEmbeddedResourceXML(BYPASSTRANSFORMATION);
                        default:
                            break;
                    }
                    break;
                // Same pattern as bypass: one stylesheet for every listed version and AMLunknown.
                case (uint)Ak2ConsistencyFiles.CALIBRATIONHANDLES:
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                        case AMLVersion.AMLunknown:
                            return GetEmbeddedResourceXML(CALIBRATIONHANDLESTRANSFORMATION);
                        default:
                            break;
                    }
                    break;
                // These two ids skip the version switch, so they return their stylesheet for any
                // amlVersion, including members not listed anywhere else.
                case (uint)Ak2ConsistencyFiles.XCTPROJECTDATA:
                    return GetEmbeddedResourceXML(XCT_PROJECT_DATA_TRANSFORMATION);
                case (uint)Ak2ConsistencyFiles.XCPEVENTS:
                    return GetEmbeddedResourceXML(XCPEVENTSTRANSFORMATION);
                default:
                    break;
            }

            // Reached when the id matches no label here (there is none for MEASUREMENTS) or when
            // an inner switch has no entry for the version.
            return null;
        }
        
        /// <summary>
        /// Returns the XSD text for an id and an AML version, or null when no case matches. Its
        /// version groups mostly mirror GetTransformation, but AMLunknown is handled differently.
        /// Example: DATAMODEL with AMLunknown yields the V1.1.0 schema, while GetTransformation
        /// gives the old-format stylesheet for the same pair.
        /// </summary>
        public static string GetSchema(uint id, AMLVersion amlVersion)
        {
            switch (id)
            {
                case (uint)Ak2ConsistencyFiles.DATAMODEL:
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:
                            return GetEmbeddedResourceXML(DATAMODELV1_0_1XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:
                        // AMLunknown shares the V1.1.0 schema, so data from a file whose version
                        // couldn't be determined is checked against that schema.
                        case AMLVersion.AMLunknown:
                            return GetEmbeddedResourceXML(DATAMODELV1_1_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:
                            return GetEmbeddedResourceXML(DATAMODELV1_2_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:
                            return GetEmbeddedResourceXML(DATAMODELV1_3_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:
                            return GetEmbeddedResourceXML(DATAMODELV2_0_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:
                            return GetEmbeddedResourceXML(DATAMODELV2_1_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                            return GetEmbeddedResourceXML(DATAMODELV2_2_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:
                            return GetEmbeddedResourceXML(DATAMODELV2_3_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                            return GetEmbeddedResourceXML(DATAMODELCOMPLETEXSDSCHEMA);
                        default:
                            break;
                    }
                    break;
                // The split here is not the one the stylesheets use. Example: MEMORYSEGMENTS with
                // 2.2.1 returns the V1.0.1 schema and with 2.3.0 the unversioned schema, though
                // both versions get the same stylesheet.
                case (uint)Ak2ConsistencyFiles.MEMORYSEGMENTS:
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.AMLunknown:
                            return GetEmbeddedResourceXML(MEMORYSEGMENTSV1_0_1XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                            return GetEmbeddedResourceXML(MEMORYSEGMENTSXSDSCHEMA);
                        default:
                            break;
                    }
                    break;
                // Every listed version, AMLunknown included, shares the one bypass schema.
                case (uint)Ak2ConsistencyFiles.BYPASS:
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:                        
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                        case AMLVersion.AMLunknown:
                            return GetEmbeddedResourceXML(BYPASSXSDSCHEMA);
                        default:
                            break;
                    }
                    break;
                // Every listed version, AMLunknown included, shares the one calibration-handle
                // schema.
                case (uint)Ak2ConsistencyFiles.CALIBRATIONHANDLES:
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                        case AMLVersion.AMLunknown:
                            return GetEmbeddedResourceXML(CALIBRATIONHANDLESXSDSCHEMA);
                        default:
                            break;
                    }
                    break;
                // The project-data schema is returned for any amlVersion, because this id never
                // reaches a version switch.
                case (uint)Ak2ConsistencyFiles.XCTPROJECTDATA:
                    return GetEmbeddedResourceXML(XCT_PROJECT_DATA_VALIDATION);
                // MEASUREMENTS has a schema for every listed version and AMLunknown, but no
                // stylesheet.
                case (uint)Ak2ConsistencyFiles.MEASUREMENTS:
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                        case AMLVersion.AMLunknown:
                            return GetEmbeddedResourceXML(MEASUREMENTXSDSCHEMA);
                        default:
                            break;
                    }
                    break;                
                // Ids one below XCTPROJECTDATA and one below XCPEVENTS select the INCA data-model
                // schemas. C# rejects duplicate case labels, so these two values differ from each
                // other and from every other label in this switch. Constant uint arithmetic is
                // overflow-checked, so both members must be at least 1 for this to compile.
                case (uint)Ak2ConsistencyFiles.XCTPROJECTDATA - 1:
                case (uint)Ak2ConsistencyFiles.XCPEVENTS - 1:
                    // The grouping mirrors the data-model schemas: AMLunknown shares V1.1.0, 2.2.0
                    // to 2.7.0 share V2.2.0, 2.8.0 to 2.10.0 share V2.3.0, and 2.11.0 uses the
                    // unversioned file.
                    switch (amlVersion)
                    {
                        case AMLVersion.ETK_XETK_AML_VERSION_1_0_1:                     
                            return GetEmbeddedResourceXML(INCADATAMODELV1_0_1XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_1_1_0:                           
                        case AMLVersion.AMLunknown:
                            return GetEmbeddedResourceXML(INCADATAMODELV1_1_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_1_2_0:                           
                            return GetEmbeddedResourceXML(INCADATAMODELV1_2_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_1_3_0:                           
                            return GetEmbeddedResourceXML(INCADATAMODELV1_3_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_0_0:                           
                            return GetEmbeddedResourceXML(INCADATAMODELV2_0_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_1_0:                           
                            return GetEmbeddedResourceXML(INCADATAMODELV2_1_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_2_1:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_3_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_4_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_5_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_6_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_7_0:
                            return GetEmbeddedResourceXML(INCADATAMODELV2_2_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_8_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_9_0:
                        case AMLVersion.ETK_XETK_AML_VERSION_2_10_0:
                            return GetEmbeddedResourceXML(INCADATAMODELV2_3_0XSDSCHEMA);
                        case AMLVersion.ETK_XETK_AML_VERSION_2_11_0:
                            return GetEmbeddedResourceXML(INCADATAMODELCOMPLETEXSDSCHEMA);
                        default:
                            break;
                    }
                    break;

                // Ids with no label here, including XCPEVENTS itself, fall through to return null.
                default:
                    break;
            }

            // Reached for an id without a label in this switch or a version missing from the inner
            // switch it entered. Callers passing such a pair get null rather than an exception.
            return null;
        }
        #endregion Methodes

               
    }
}
