/*
 * Generic list of memory segments for one owner that tracks modification and validity. Adding a
 * segment lets the derived class set its owning list, then stores it, subscribes to its modified
 * event and marks this list modified. Segment changes are then re-raised from the list's own
 * MemorySegmentModified event, so listeners can subscribe once at the list. Valid asks each
 * segment for its current status through GetStatus.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public abstract class MemorySegmentsBase<TSegment, TOwner> : IMemorySegmentsBase<TSegment, TOwner>
        where TSegment : IMemorySegmentBase
        where TOwner : IModifiable
    {
        #region Constructors

        /// <summary>
        /// Constructor with the owning object
        /// </summary>
        protected MemorySegmentsBase(TOwner owner)
        {
            _memorySegments = new List<TSegment>();
            _owner = owner;
            InitializeModificationController();
        }

        /// <summary>
        /// Default construtor for serialization usage
        /// </summary>
        protected MemorySegmentsBase()
        {
            // The serialization constructor leaves _owner at its default, so the controller's
            // Parent becomes that default too.
            _memorySegments = new List<TSegment>();
            InitializeModificationController();
        }

        private void InitializeModificationController()
        {
            _modificationController = new ModificationController
                                          {
                                              Owner = this
                                          };
            // Parent is set after the initializer so both constructors can share this method; with
            // the owner constructor it links this list's changes to the owner.
            _modificationController.Parent = _owner;
        }

        #endregion

        #region Private Members

        private readonly List<TSegment> _memorySegments;
        private readonly TOwner _owner;
        private IModificationController _modificationController;

        #endregion

        #region IMemorySegmentsBase Members

        /// <summary>
        /// Returns the live list itself: items added through it bypass Add, so they get no owning
        /// list, no event forwarding and no modified flag.
        /// </summary>
        public List<TSegment> MemorySegment
        {
            get { return _memorySegments; }
        }

        public TOwner Owner
        {
            get { return _owner; }
        }

        public bool Valid
        {
            get
            {
                // An empty list counts as valid. Only VALID and EmptySegmentEnough pass; any other
                // status makes the whole list invalid at once.
                foreach (TSegment segment in _memorySegments)
                {
                    switch (segment.GetStatus())
                    {
                    case MemorySegmentStatus.VALID:
                    case MemorySegmentStatus.EmptySegmentEnough:
                        break;
                    default:
                        return false;
                    }
                }
                return true;
            }
        }

        public IModificationController ModificationController
        {
            get { return _modificationController; }
        }

        #endregion

        /// <summary>
        /// Adds a segment: it gets this list as owner and its changes are forwarded.
        /// </summary>
        public void Add(TSegment segment)
        {
            SetOwningList(segment);
            _memorySegments.Add(segment);
            // Each call subscribes again, so adding the same segment twice stores it twice and
            // forwards its changes twice.
            segment.MemorySegmentModified += OnMemorySegmentModified;
            _modificationController.Modified = true;
        }

        /// <summary>
        /// Sets the owning list of the segment.
        /// </summary>
        /// <param name="segment">The segment.</param>
        protected abstract void SetOwningList(TSegment segment);

        /// <summary>
        /// Forwards memory segment changes.
        /// </summary>
        /// <param name="segment">The segment.</param>
        /// <param name="changedProperty">The changed property.</param>
        private void OnMemorySegmentModified(IMemorySegmentBase segment, MemoryProperty changedProperty)
        {
            if (MemorySegmentModified != null)
            {
                MemorySegmentModified(segment, changedProperty);
            }
        }

        public event MemorySegmentPropertyDelegate MemorySegmentModified;
    }
}
