/*
 * Holds the first and last priority of a data acquisition priority range, copied from and to the
 * blob's MINIMUM and MAXIMUM by Populate and ExtractData. Only the property setters report changes
 * to the modification controller, whose parent is given at construction. Populate assigns the
 * fields directly, so loading raises no events.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public class PriorityRange : Modifiable,
        IPriorityRange
    {
        private ulong firstPriority;

        private ulong lastPriority;

        private string errorMessage;


        public PriorityRange(IModifiable parent)
        {
            this.ModificationController.Parent = parent;
            this.ModificationController.Owner = this;
        }

        public void Populate(TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE range)
        {
            firstPriority = range.MINIMUM;
            lastPriority = range.MAXIMUM;
        }

        public void ExtractData(TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE range)
        {
            range.MINIMUM = firstPriority;
            range.MAXIMUM = lastPriority;
        }

        public ulong FirstPriority
        {
            get
            {
                return firstPriority;
            }
            set
            {
                // Assigning the current value again raises no modification, and the same holds for
                // LastPriority.
                if (firstPriority != value)
                {
                    firstPriority = value;
                    this.ModificationController.Modified = true;
                }
            }
        }

        public ulong LastPriority
        {
            get
            {
                return lastPriority;
            }
            set
            {
                if (lastPriority != value)
                {
                    lastPriority = value;
                    this.ModificationController.Modified = true;
                }
            }
        }

        public bool Valid
        {
            // Valid only when the message is null. Unlike PageSwitchMethod.Valid, an empty string
            // counts as an error here.
            get { return errorMessage == null; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            // Setting the message raises no modification event.
            set { errorMessage = value; }
        }
    }
}
