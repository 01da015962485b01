/*
 * Specializes the hardware item base for bus monitoring devices that are set up from a project
 * file. It supplies the embedded empty data model, schema and 1.0-to-1.1 converter that the base
 * class loads and upgrades with. Derived classes produce the signal group info, ASAP2 text, TP
 * blob and resource request. Each of these, plus signal info, has a modified flag that
 * SetAllModifiedFlags sets after the base flags. ReassignProject is a separate nullable setting
 * that the flag reset leaves untouched.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    using System.Reflection;

    /// <summary>
    /// Project-specific type specialization of HWItemBase
    /// </summary>
    public abstract class BusMonitoringDeviceBase : HWItemBase, IMeasureSupport, IMeasureCapabilities, IAsap1bDriverSupport, IProjectConsumer, IBusResourceConsumer

    {
        public abstract string GetSignalGroupInfo();
        public abstract string GetASAP2();
        public abstract bool InitializeFromProject(string projectFileName, string toolGeneratedFileName);
        public abstract string CheckProjectUsability(string projectFileName);
        public abstract void SetProjectFileName(string projectFileName, string toolGeneratedFileName);
        public abstract string GetTPBlob();
        public abstract string GetResourceRequest();

        // information about SignalGroups
        protected bool _signalGroupInfoModified = false;
        // Information about Measurements
        protected bool _asap2FileModified = false;
        // Signal Info
        protected bool _signalInfoModified = false; 
        // Identifies if reassigning of project files is required
        [RelevantForUseCase(new[] { "RecreateHWItemUseCase" })]
        [OptionalHostConfiguration]
        protected bool? _reassignProject = null;
        // extended FIBEX blob inside CANape Database
        protected bool _tpBlobModified = false;
        // resource request
        protected bool _resourceRequestModified = false;

        #region ToolGenDataModel_1_1
        protected override string EmptyBaseDataModel
        {
            get
            {
                // The name must match the full manifest resource name. On a mismatch this returns
                // null, and InitializeNewHWItem passes that null on as the empty model.
                return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.BusMonitoringDeviceDBDM_1_1.xml",
                    Assembly.GetExecutingAssembly());
            }
        }

        protected override string BaseDataModelSchema
        {
            get
            {
                return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.BusMonitoringDeviceBDM_1_1.xsd",
                    Assembly.GetExecutingAssembly());
            }
        }

        protected override HwItemBdmConverter BdmConverter
        {
            get
            {
                // A new converter is created on each read. The base class uses it only when a
                // loaded data model reports version 1.0.
                return new BusMonitoringDeviceBdmConverter();
            }
        }

        public virtual bool SignalGroupInfoModified
        {
            get { return _signalGroupInfoModified; }
            set { _signalGroupInfoModified = value; }
        }

        public virtual bool ASAP2FileModified
        {
            get { return _asap2FileModified; }
            set { _asap2FileModified = value; }
        }

        public virtual bool SignalInfoModified
        {
            get { return _signalInfoModified; }
            set { _signalInfoModified = value; }
        }

        /// <summary>
        /// Tri-state: null means unset. SetAllModifiedFlags does not change this value.
        /// </summary>
        [RelevantForUseCase(new[] { "RecreateHWItemUseCase" })]
        [OptionalHostConfiguration]
        public virtual bool? ReassignProject
        {
            get { return _reassignProject; }
            set { _reassignProject = value; }
        }

        /// <summary>
        /// The default returns false without producing a file; a derived class that can write
        /// signal info overrides it.
        /// </summary>
        public virtual bool WriteSignalInfoFile(string signalInfoFileNameWithPath)
        {
            return false;
        }

        public virtual bool TPBlobModified
        {
            get { return _tpBlobModified; }
            set { _tpBlobModified = value; }
        }

        public virtual bool ResourceRequestModified
        {
            get { return _resourceRequestModified; }
            set { _resourceRequestModified = value; }
        }

        public override void SetAllModifiedFlags(bool modified)
        {
            // Base flags first, then the five flags of this class.
            base.SetAllModifiedFlags(modified);
            SignalGroupInfoModified = modified;
            ASAP2FileModified = modified;
            TPBlobModified = modified;
            ResourceRequestModified = modified;
            SignalInfoModified = modified;
        }
        #endregion
    }
}
