/*
 * Specializes the hardware item base for analog measurement devices. It supplies the embedded
 * empty data model, its schema and a converter, which the base class uses when it creates or
 * upgrades a data model. It also adds two modified flags that SetAllModifiedFlags sets together
 * with the inherited ones.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    using System.Reflection;

    /// <summary>
    /// Project-specific type specialization of HWItemBase
    /// </summary>
    public abstract class AnalogMeasureDeviceBase : HWItemBase, IMeasureSupport, IMeasureCapabilities
    {
        public abstract string GetSignalGroupInfo();

        public abstract string GetASAP2();

        protected override string EmptyBaseDataModel
        {
            get
            {
                // Assembly.GetExecutingAssembly resolves to the assembly holding this framework
                // code, not the assembly of a derived class. A wrong resource name yields null
                // after an error is logged.
                return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.AnalogMeasureDeviceDBDM_1_1.xml",
                    Assembly.GetExecutingAssembly());
            }
        }

        protected override string BaseDataModelSchema
        {
            get
            {
                return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.AnalogMeasureDeviceBDM_1_1.xsd",
                    Assembly.GetExecutingAssembly());
            }
        }

        protected override HwItemBdmConverter BdmConverter
        {
            get
            {
                return new AnalogMeasureDeviceBdmConverter();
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

        public override void SetAllModifiedFlags(bool modified)
        {
            // The base flags (ini entries, item identifier, name, instance id) are set first, then
            // the two flags of this class, all to the same value.
            base.SetAllModifiedFlags(modified);
            SignalGroupInfoModified = modified;
            ASAP2FileModified = modified;
        }

        protected bool _signalGroupInfoModified = false;
        protected bool _asap2FileModified = false;
    }
}
