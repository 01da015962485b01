/*
 * Holds the handle range and handle size limits of a LERT v2 configuration and checks them against
 * the HandleGroupV2 limits of the assigned MCU. Populate copies those MCU limits in as the
 * starting values. Each changed value and each new Mcu reruns CheckPlausibility, which records at
 * most one error message, logs it as a warning and then raises PlausibilityChecked. The value
 * setters also flag the modification controller; Populate and the Mcu setter do not.
 */
using FunctionLibrary;
using DORSAVEL.XCT.ASC;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    public class LertV2ConfigData : Modifiable, ILertV2ConfigData
    {
        /// <summary>
        /// Public event used to indicate that the plausibility check has been performed.
        /// </summary>
        public event VoidEventHandler PlausibilityChecked;

        /// <summary>
        /// Store the MCU configuration.
        /// </summary>
        private IMcu mcu;

        /// <summary>
        /// Store the maximum handle range.
        /// </summary>
        private ulong maximumHandleRange;

        /// <summary>
        /// Store the maximum handle size.
        /// </summary>
        private ulong maximumHandleSize;

        /// <summary>
        /// Store the minimum handle range.
        /// </summary>
        private ulong minimumHandleRange;

        /// <summary>
        /// Store the minimum handle size.
        /// </summary>
        private ulong minimumHandleSize;

        /// <summary>
        /// Store the active size of the handle.
        /// </summary>
        private ulong activeHandleSize;

        /// <summary>
        /// Store the error message of the last plausibility check.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Registers this object as owner, and the given parent, with the controller inherited from
        /// Modifiable.
        /// </summary>
        public LertV2ConfigData(IModifiable parent)
            : base()
        {
            ModificationController.Owner = this;
            ModificationController.Parent = parent;
        }

        public ulong MaximumHandleRange
        {
            get
            {
                return maximumHandleRange;
            }

            set
            {
                // Only a changed value triggers work. The check runs before Modified is set, so
                // modification handlers already see the updated ErrorMessage.
                if (maximumHandleRange != value)
                {
                    maximumHandleRange = value;
                    CheckPlausibility();
                    ModificationController.Modified = true;
                }
            }
        }

        public ulong MaximumHandleSize
        {
            get
            {
                return maximumHandleSize;
            }

            set
            {
                if (maximumHandleSize != value)
                {
                    maximumHandleSize = value;
                    CheckPlausibility();
                    ModificationController.Modified = true;
                }
            }
        }

        public ulong MinimumHandleRange
        {
            get
            {
                return minimumHandleRange;
            }

            set
            {
                if (minimumHandleRange != value)
                {
                    minimumHandleRange = value;
                    CheckPlausibility();
                    ModificationController.Modified = true;
                }
            }
        }

        public ulong MinimumHandleSize
        {
            get
            {
                return minimumHandleSize;
            }

            set
            {
                if (minimumHandleSize != value)
                {
                    minimumHandleSize = value;
                    CheckPlausibility();
                    ModificationController.Modified = true;
                }
            }
        }

        public ulong ActiveHandleSize
        {
            get
            {
                return this.activeHandleSize;
            }

            set
            {
                if (activeHandleSize != value)
                {
                    activeHandleSize = value;
                    CheckPlausibility();
                    ModificationController.Modified = true;
                }
            }
        }

        public IMcu Mcu
        {
            get
            {
                return this.mcu;
            }

            set
            {
                // Replacing the MCU reruns the check against its limits but does not set Modified.
                if (this.mcu != value)
                {
                    this.mcu = value;
                    CheckPlausibility();
                }
            }
        }

        /// <summary>
        /// Null before any check has run and after a check that found no problem.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }

        public void Populate(IMcu iMcu)
        {
            // A null MCU leaves every value unchanged. Values go straight into the fields, so no
            // check runs, no event fires and Modified stays untouched, and the Mcu property itself
            // is not set here.
            if (null != iMcu)
            {
                this.minimumHandleRange = iMcu.McuMemoryConfig.HandleGroupV2.LowerHandleRange;
                this.maximumHandleRange = iMcu.McuMemoryConfig.HandleGroupV2.UpperHandleRange;
                this.minimumHandleSize = iMcu.McuMemoryConfig.HandleGroupV2.LowerHandleSize;
                this.maximumHandleSize = iMcu.McuMemoryConfig.HandleGroupV2.UpperHandleSize;
                this.activeHandleSize = iMcu.McuMemoryConfig.HandleGroupV2.ActiveHandleSize;
            }
        }

        public void CheckPlausibility()
        {
            CheckPlausibilityInternal();
            // The event fires after every call, including calls where the internal check was
            // skipped.
            if (null != PlausibilityChecked)
            {
                PlausibilityChecked();
            }
        }

        private void CheckPlausibilityInternal()
        {
            // Checks against HandleGroupV2, the group the values are populated from. When checks are
            // suppressed or no MCU is set, errorMessage keeps the result of the previous check.
            if (PlausibilityCheckSuppressor.PlausiCheckEnabled && mcu != null && mcu.McuMemoryConfig.HandleGroupV2 != null)
            {
                // Rules are tried in a fixed order (range minimum, range maximum, size minimum,
                // size maximum), and the first violation returns, so only one message is kept even
                // when several limits are broken.
                errorMessage = null;

                // check handle range
                if (minimumHandleRange < mcu.McuMemoryConfig.HandleGroupV2.LowerHandleRange)
                {
                    // Example: a minimumHandleRange of 2 against a LowerHandleRange of 4 loads the
                    // text for "Text.LertFullEmu.Plausibility.MinimumHandleRange" and formats 2
                    // and 4 into its {0} and {1} placeholders.
                    errorMessage = LoadErrorMessage("MinimumHandleRange", minimumHandleRange, mcu.McuMemoryConfig.HandleGroupV2.LowerHandleRange);
                    ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                    return;
                }
                else if (maximumHandleRange > mcu.McuMemoryConfig.HandleGroupV2.UpperHandleRange)
                {
                    errorMessage = LoadErrorMessage("MaximumHandleRange", maximumHandleRange, mcu.McuMemoryConfig.HandleGroupV2.UpperHandleRange);
                    ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                    return;
                }

                // check handle size
                if (minimumHandleSize < mcu.McuMemoryConfig.HandleGroupV2.LowerHandleSize)
                {
                    // Sizes use the hex formatter, so 4096 appears as "1000" in the message.
                    errorMessage = LoadErrorMessageHex("MinimumHandleSize", minimumHandleSize, mcu.McuMemoryConfig.HandleGroupV2.LowerHandleSize);
                    ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                    return;
                }
                else if (maximumHandleSize > mcu.McuMemoryConfig.HandleGroupV2.UpperHandleSize)
                {
                    errorMessage = LoadErrorMessageHex("MaximumHandleSize", maximumHandleSize, mcu.McuMemoryConfig.HandleGroupV2.UpperHandleSize);
                    ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.WARNING);
                    return;
                }
            }
        }

        /// <summary>
        /// Builds the resource key from the rule name, loads the text through
        /// ServiceProxy.ResourceService, and fills {0} with the object value and {1} with the MCU
        /// limit as decimal numbers.
        /// </summary>
        private string LoadErrorMessage(string errorString, ulong objectValue, ulong mcuValue)
        {
            string resourceName = string.Format("Text.LertFullEmu.Plausibility.{0}", errorString);
            string result = ServiceProxy.ResourceService.LoadString(resourceName);
            result = string.Format(result, objectValue, mcuValue);

            return result;
        }

        /// <summary>
        /// Same lookup as LoadErrorMessage, but both values are formatted as uppercase hexadecimal
        /// without a prefix, e.g. 255 as "FF".
        /// </summary>
        private string LoadErrorMessageHex(string errorString, ulong objectValue, ulong mcuValue)
        {
            string resourceName = string.Format("Text.LertFullEmu.Plausibility.{0}", errorString);
            string result = ServiceProxy.ResourceService.LoadString(resourceName);
            result = string.Format(result, objectValue.ToString("X"), mcuValue.ToString("X"));

            return result;
        }

        public void SetMemoryConfigIdentifier(string identifier)
        {
        }
    }
}
