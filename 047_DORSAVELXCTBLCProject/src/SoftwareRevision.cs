/*
 * Holds the address and text pattern of a software revision inside a memory segment and checks
 * that they fit that segment. The pattern follows segment renames as long as it is still the
 * generated "Pattern of " text. Address changes mark the object modified, and its modification
 * controller has the segment as parent.
 */
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// The software revision information of a code memory segment.
    /// </summary>
    public class SoftwareRevision : Modifiable, ISoftwareRevision
    {
        private ulong _address;
        private ProjectMemorySegment _parent;

        /// <summary>
        /// Gets or sets the pattern of the software revision.
        /// </summary>
        public string Pattern { get; set; } = string.Empty;

        /// <summary>
        /// Initializes the object for the given memory segment.
        /// </summary>
        public SoftwareRevision(ProjectMemorySegment parent)
        {
            _parent = parent;
            // Subscribes before SetPattern, so later renames of the segment update the generated
            // pattern.
            parent.MemorySegmentNameChanged += OnMemorySegmentNameChanged;
            SetPattern();
            ModificationController.Owner = this;
            ModificationController.Parent = parent;
        }

        private void OnMemorySegmentNameChanged(string memorySegmentName)
        {
            SetPattern();
        }

        private void SetPattern()
        {
            // A pattern the user typed is never overwritten: with "REV_1" nothing changes, while
            // "Pattern of A" becomes "Pattern of B" when the segment is renamed to B.
            if (!string.IsNullOrWhiteSpace(Pattern) && !Pattern.StartsWith("Pattern of "))
                return;

            // With a blank segment name the pattern keeps its current value, which is empty right
            // after construction.
            if (!string.IsNullOrWhiteSpace(_parent.Name))
            {
                Pattern = "Pattern of " + _parent.Name;
            }
        }

        /// <summary>
        /// Gets or sets the address of the software revision.
        /// </summary>
        public ulong Address
        {
            get { return _address; }
            set
            {
                if (_address != value)
                {
                    _address = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Checks whether the software revision fits into its memory segment.
        /// </summary>
        public bool PlausibilityCheck()
        {
            // The checks run in order, and the first failure logs its message and returns false.
            if (_parent.Type != MemorySegmentType.Code)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.SoftwareRevision.InvalidSegmentType", LoggingLevel.Default, _parent.Name, MemorySegmentTypeToString(MemorySegmentType.Code));
                return false;
            }

            if (_address < _parent.VirtualAddress || _address > _parent.EndAddress)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.SoftwareRevision.AddressOutOfSegment", LoggingLevel.Default, _parent.Name);
                return false;
            }

            // The address plus the pattern length must not pass the inclusive end: with end 0x1FF
            // and address 0x1F0, a length of 15 gives 0x1FF and passes, while 16 gives 0x200 and
            // fails.
            if (_address + (ulong)Pattern.Length > _parent.EndAddress)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.SoftwareRevision.PatternExceedingSegment", LoggingLevel.Default, _parent.Name);
                return false;
            }

            return true;
        }

        private string MemorySegmentTypeToString(MemorySegmentType type)
        {
            return ServiceProxy.ResourceService.LoadString(string.Format("Text.MemoryLayout.Type.{0}", type.ToString()));
        }
    }

}
