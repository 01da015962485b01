/*
 * Specializes the hardware item base for ECU devices that are set up from a project file. It
 * supplies the embedded empty data model, schema and converter that the base class loads and
 * upgrades with. Derived classes produce signal group, TP blob, ECU info and resource request
 * text, each tracked by a modified flag that SetAllModifiedFlags sets, along with signal info,
 * after the base flags. GetASAP2Transformation parses an A2L file, extracts one IF_DATA section,
 * applies an XSLT and checks the result against a schema. It returns the XML or null, recording
 * the reason for a null in the inherited last error message.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using A2LParser;
    using Dorsavel.Base.Shared;

    /// <summary>
    /// Project-specific type specialization of HWItemBase
    /// </summary>
    public abstract class ECUDeviceBase : HWItemBase, IMeasureSupport, IProjectConsumer, IBusResourceConsumer ,IAsap1bDriverSupport, IECUSupport
    {
        /// <summary>
        /// The base constructor runs first and registers the loaded-model checks and the schema
        /// overridden below.
        /// </summary>
        protected ECUDeviceBase()
        {
        }

        public override void SetAllModifiedFlags(bool modified)
        {
            // This class has no ASAP2 flag; the five flags set here are all of its own flags
            // except ReassignProject.
            base.SetAllModifiedFlags(modified);
            SignalGroupInfoModified = modified;
            TPBlobModified = modified;
            ECUInfoModified = modified;
            SignalInfoModified = modified;
            ResourceRequestModified = modified;
        }

        public abstract string GetSignalGroupInfo();
        public abstract bool InitializeFromProject(string projectFileName, string toolGeneratedFile);
        public abstract string CheckProjectUsability(string projectFileName);
        public abstract void SetProjectFileName(string projectFileName, string toolGeneratedFileName);
        public abstract bool WriteSignalInfoFile(string signalInfoFileNameWithPath);

        public abstract string GetTPBlob();
        public abstract string GetECUInfo();
        public abstract string GetResourceRequest();

        #region ToolGenDataModel_1_1

        protected override string EmptyBaseDataModel
        {
            get
            {
                // Loaded from the framework assembly whichever assembly defines the derived class.
                // A wrong name yields null with an error logged.
                return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.ECUDeviceDBDM_1_1.xml",
                    Assembly.GetExecutingAssembly());
            }
        }

        protected override string BaseDataModelSchema
        {
            get
            {
                return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.ECUDeviceBDM_1_1.xsd",
                    Assembly.GetExecutingAssembly());
            }
        }

        protected override HwItemBdmConverter BdmConverter
        {
            get
            {
                // A new instance is created per read. The base consults it only when the loaded
                // model is version 1.0.
                return new EcuDeviceBdmConverter();
            }
        }

        /// <summary>
        /// Indicates if Signal Group Info has been modified.
        /// </summary>
        public virtual bool SignalGroupInfoModified
        {
            get { return _signalGroupInfoModified; }
            set { _signalGroupInfoModified = value; }
        }

        /// <summary>
        /// Gets the ASAP2 MEASUREMENT dump from an ASAP2 file
        /// </summary>
        /// <param name="asap2FileName"></param>
        /// <param name="ifDataSection"></param>
        /// <param name="xsltXml"></param>
        /// <param name="schemaXml"></param>
        /// <returns></returns>
        protected string GetASAP2Transformation(string asap2FileName, string ifDataSection, string xsltXml, string schemaXml)
        {
            string retVal = null;

            XmlDocument resultXml = null;
            // A missing file throws. A parse failure below instead returns null and leaves the
            // last error message unchanged.
            if (!File.Exists(asap2FileName))
            {
                string errMsg = NlsSupporter.FormatString(OHIConfigFramework.FileNotFound, new object[] { asap2FileName });
                throw new ErrorResultException(ErrorResult.FileReadError, errMsg);
            }

            DataModelParser dataModelParser = new DataModelParser();
            if (!dataModelParser.LoadA2LFile(asap2FileName))
            {
                return null;
            }

            Logger.Write(LogCategory.Info, "A2L file '{0}' parsed successfully!", asap2FileName);
            // A null or empty section result is reported as a transformation error further down.
            string rawSignalGroup = dataModelParser.LoadIfDataSection(ifDataSection);
            Logger.Write(LogCategory.Info, "Generic XML representation for the IF_DATA section '{0}' loaded!", ifDataSection);

            if (!string.IsNullOrEmpty(rawSignalGroup))
            {
                string asap2Transformed;
                // Transform signals success through its return value and delivers output through
                // the out parameter. A false return becomes the generic A2L transformation error.
                if (XmlSupport.Transform(rawSignalGroup, xsltXml, out asap2Transformed))
                {
                    // Only schema-valid output is loaded. On failure, the validator's own message
                    // is copied into the last error message.
                    if (XmlSupport.IsXmlValid(asap2Transformed, schemaXml))
                    {
                        resultXml = new XmlDocument();
                        // Because the output is loaded into an XmlDocument, the returned text is
                        // its OuterXml serialization rather than the raw transform output.
                        resultXml.LoadXml(asap2Transformed);
                    }
                    else
                    {
                        _lastErrorMessage = XmlSupport.LastErrorMessage;
                    }
                }
                else
                {
                    _lastErrorMessage = OHIConfigFramework.ErrorA2lTransformation;
                }
            }
            else
            {
                _lastErrorMessage = OHIConfigFramework.ErrorA2lTransformation;
            }

            // resultXml stays null on every failure branch, so a null return always follows one of
            // the early returns or error assignments above.
            if (resultXml != null)
            {
                retVal = resultXml.OuterXml;
            }
            return retVal;
        }

        /// <summary>
        /// Indicates if Signal Info has been modified.
        /// </summary>
        public virtual bool SignalInfoModified
        {
            get { return _signalInfoModified; }
            set { _signalInfoModified = value; }
        }

        /// <summary>
        /// Indicates if reassignment of project is required.
        /// </summary>
        [RelevantForUseCase(new[] { "RecreateHWItemUseCase" })]
        [OptionalHostConfiguration]
        public virtual bool? ReassignProject
        {
            // Null means unset; SetAllModifiedFlags does not change it.
            get { return _reassignProject; }
            set { _reassignProject = value; }
        }

        /// <summary>
        /// Indicates if TPBlob has been modified.
        /// </summary>
        public virtual bool TPBlobModified
        {
            get { return _tpBlobModified; }
            set { _tpBlobModified = value; }
        }

        /// <summary>
        /// Indicates if ECU Info has been modified.
        /// </summary>
        public virtual bool ECUInfoModified
        {
            get { return _ecuInfoModified; }
            set { _ecuInfoModified = value; }
        }

        /// <summary>
        /// Included in SetAllModifiedFlags, unlike ReassignProject.
        /// </summary>
        public virtual bool ResourceRequestModified
        {
            get { return _resourceRequestModified; }
            set { _resourceRequestModified = value; }
        }

        #region Private classes and members ------------------------------------------------------

        // Indicates if Signal Group Info has been modified.
        protected bool _signalGroupInfoModified;
        // Signal Info
        protected bool _signalInfoModified = false;

        // Indicates if reassigning of project file is required.
        // It can be null because it is not required for every actions.
        [RelevantForUseCase(new[] { "RecreateHWItemUseCase" })]
        [OptionalHostConfiguration]
        protected bool? _reassignProject = null;

        // Indicates if TPBlob has been modified.
        protected bool _tpBlobModified = false;
        // Indicates if ECU Info has been modified.
        protected bool _ecuInfoModified = false;
        // Indicates if ECU resource request has been modified.
        protected bool _resourceRequestModified = false;

        #endregion -------------------------------------------------------------------------------

        #endregion
    }
}
