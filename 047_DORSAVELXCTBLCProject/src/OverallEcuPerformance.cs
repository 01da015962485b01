/*
 * Holds the overall variables-per-second and bytes-per-second figures of the first ECU property in
 * an ETK_XETK_DATA blob, plus an enabled flag saying whether that block exists. Populate loads the
 * values from the blob and ExtractData writes them back. In between, the Enabled and rate setters
 * report real changes to the modification controller, whose parent is given at construction. The
 * validity flags and message texts are plain storage and never mark the object modified.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public class OverallEcuPerformance : Modifiable,
        IOverallEcuPerformance, IDistabPerformance
    {
        private bool distabBytesPerSecondValid = true; 

        private bool distabVariablesPerSecondValid = true;

        private bool enabled;

        private ulong variablesPs;

        private ulong bytesPs;

        private string errorMessage;

        private string warningMessage;


        public OverallEcuPerformance(IModifiable parent)
        {
            ModificationController.Owner = this;
            ModificationController.Parent = parent;
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // Assigning the current value again raises no modification, and the same holds for
                // both rate setters.
                if (enabled != value)
                {
                    enabled = value;
                    ModificationController.Modified = true;
                }
            }
        }

        public ulong BytesPerSecond
        {
            get
            {
                return bytesPs;
            }
            set
            {
                if (bytesPs != value)
                {
                    bytesPs = value;
                    ModificationController.Modified = true;
                }
            }
        }

        public ulong VariablesPerSecond
        {
            get
            {
                return variablesPs;
            }
            set
            {
                if (variablesPs != value)
                {
                    variablesPs = value;
                    ModificationController.Modified = true;
                }
            }
        }

        public bool DistabBytesPerSecondValid
        {
            get
            {
                return distabBytesPerSecondValid;
            }
            set
            {
                distabBytesPerSecondValid = value;
            }
        }

        public bool DistabVariablesPerSecondValid
        {
            get
            {
                return distabVariablesPerSecondValid;
            }
            set
            {
                distabVariablesPerSecondValid = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
            }
        }

        public string WarningMessage
        {
            get
            {
                return warningMessage;
            }
            set
            {
                warningMessage = value;
            }
        }

        public void Populate(ETK_XETK_DATA data)
        {
            // Fields are written directly, bypassing the setters, so loading never marks the
            // object modified. All three are reset first, so a blob without the block yields
            // disabled with zero rates.
            variablesPs = 0;
            bytesPs = 0;
            enabled = false;

            // Only the first ECU property element is read. The presence of its OVERALL_PERFORMANCE
            // block is what makes Enabled true.
            if ((data.TP_BLOB.ECU_PROPERTY != null) && (data.TP_BLOB.ECU_PROPERTY[0].OVERALL_PERFORMANCE != null))
            {
                enabled = true;
                variablesPs = data.TP_BLOB.ECU_PROPERTY[0].OVERALL_PERFORMANCE.OVERALL_VARIABLES_PERSECOND;
                bytesPs = data.TP_BLOB.ECU_PROPERTY[0].OVERALL_PERFORMANCE.OVERALL_BYTES_PERSECOND;
            }
        }

        public void ExtractData(ETK_XETK_DATA data)
        {
            // When disabled, the blob is left untouched, so an existing block in the target data
            // is neither removed nor cleared.
            if (enabled)
            {
                // A missing property array is replaced by a one-element array, so that index 0
                // below exists.
                if (data.TP_BLOB.ECU_PROPERTY == null)
                {
                    data.TP_BLOB.ECU_PROPERTY = new TP_BLOBECU_PROPERTY[1];
                    data.TP_BLOB.ECU_PROPERTY[0] = new TP_BLOBECU_PROPERTY();
                }

                // An existing block is reused, so any other members it holds are kept.
                if (data.TP_BLOB.ECU_PROPERTY[0].OVERALL_PERFORMANCE == null)
                {
                    data.TP_BLOB.ECU_PROPERTY[0].OVERALL_PERFORMANCE = new TP_BLOBECU_PROPERTYOVERALL_PERFORMANCE();
                }

                // Both rates are written even when they are zero.
                data.TP_BLOB.ECU_PROPERTY[0].OVERALL_PERFORMANCE.OVERALL_BYTES_PERSECOND = bytesPs;
                data.TP_BLOB.ECU_PROPERTY[0].OVERALL_PERFORMANCE.OVERALL_VARIABLES_PERSECOND = variablesPs;
            }
        }
    }
}
