using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// A non usable trigger. This trigger is used as a dummy to represent creation of new triggers in the grid.
    /// </summary>
    internal class DummyTrigger : ITrigger
    {
        #region ITrigger Members

        /// <summary>
        /// Every member is a no-op or returns an empty default, so the grid can list this object as
        /// a choice without it holding any state or owner.
        /// </summary>
        public void AddOwner(IConfigRaster owner)
        {
        }

        public void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
        {
        }

        public bool HasOwner { get { return false; } }

        /// <summary>
        /// The setter discards the value, so ID always reads back as 0.
        /// </summary>
        public ulong ID { set { } get { return 0; } }

        public string Name { get { return null; } }

        public IConfigRaster Owner { get { return null; } }

        public int OwnerCount { get { return 0; } }

        public void RemoveOwner(IConfigRaster owner)
        {
        }

        public ITriggers Triggers { get { return null; } }

        public IModificationController ModificationController { get { return null; } }

        #endregion ITrigger Members
    }
}
