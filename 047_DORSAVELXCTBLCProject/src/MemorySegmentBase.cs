/*
 * Shared base for memory segments. It starts each segment as VALID and gives it its own
 * modification controller chained to the owner passed in. It also offers derived classes a helper
 * to raise the segment-modified event that owning lists forward. Status is a plain stored value,
 * while GetStatus is left to each derived class; the list validity check in MemorySegmentsBase
 * uses GetStatus.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public abstract class MemorySegmentBase : IMemorySegmentBase
    {
        #region Constructors

        protected MemorySegmentBase(IModifiable owner)
        {
            Status = MemorySegmentStatus.VALID;
            _modificationController = new ModificationController
                                          {
                                              Owner = this, Parent = owner
                                          };
        }

        #endregion

        /// <summary>
        /// Created once in the constructor, with this segment as Owner and the constructor's owner
        /// as Parent.
        /// </summary>
        private readonly IModificationController _modificationController;

        #region IMemorySegmentBase Members

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The enum status.</value>
        public virtual MemorySegmentStatus Status { get; set; }

        /// <summary>
        /// Gets the modification controller.
        /// </summary>
        /// <value>The modification controller.</value>
        public IModificationController ModificationController
        {
            get { return _modificationController; }
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <returns></returns>
        public abstract MemorySegmentStatus GetStatus();

        public event MemorySegmentPropertyDelegate MemorySegmentModified;

        /// <summary>
        /// Derived classes call this after changing a property; with no subscribers nothing
        /// happens.
        /// </summary>
        protected void RaiseModifiedEvent(IMemorySegmentBase segment, MemoryProperty property)
        {
            if (MemorySegmentModified != null)
            {
                MemorySegmentModified(segment, property);
            }
        }

        #endregion
    }
}
