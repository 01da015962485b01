/*
 * Holds a calibration handle's count, start index and two lists of memory ranges, emu and target,
 * and validates them whenever they change. Each setter, add and remove method first changes state,
 * then runs CheckPlausibility, then sets Modified on the modification controller. A modification
 * event raised through the controller also reruns the check. CheckPlausibility rebuilds the
 * handle's own message set and each range's message set, and logs every error as it finds it.
 * Message text comes from the resource service under one fixed key prefix, through protected
 * helpers that derived classes can also call.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using System;
    using System.Collections.Generic;
    using FunctionLibrary;


    /// <summary>
    /// This is the flash range specific handle.
    /// </summary>
    public abstract class FlashRangeSpecificCalibrationHandle : Modifiable, IFlashSpecificCalibrationHandle
    {
        /// <summary>
        /// Holds the count.
        /// </summary>
        private UInt32 m_Count = 0;

        /// <summary>
        /// Holds a list of emu ranges.
        /// </summary>
        private System.Collections.Generic.List<IMemoryRange> m_emuRanges = new System.Collections.Generic.List<IMemoryRange>();

        /// <summary>
        /// Holds a list of target ranges.
        /// </summary>
        private System.Collections.Generic.List<IMemoryRange> m_targetRanges = new System.Collections.Generic.List<IMemoryRange>();

        /// <summary>
        /// Holds the start index.
        /// </summary>
        private UInt32 m_StartIndex = 0;



        /// <summary>
        /// Holds the error messages.
        /// </summary>
        protected HashSet<string> errorMessages;


        /// <summary>
        /// The handler is subscribed and the message set created here, so CheckPlausibility always
        /// finds a set it can clear.
        /// </summary>
        public FlashRangeSpecificCalibrationHandle()
        {
            this.ModificationController.OnModifiedEventHandler += OnModified;
            errorMessages = new HashSet<string>();
        }


        /// <summary>
        /// The sender and event arguments are ignored, and the whole check runs again.
        /// </summary>
        private void OnModified(IModifiable sender, IModificationEventArgs e)
        {
            this.CheckPlausibility();
        }

        /// <summary>
        /// Gets or sets the count value.
        /// </summary>
        public uint Count
        {
            get
            {
                return this.m_Count;
            }

            set
            {
                // Assigning the current value does nothing, so neither the recheck nor the
                // Modified flag happens. The check runs before Modified is set, so the messages
                // are already current when the change is flagged.
                if (this.m_Count != value)
                {
                    this.m_Count = value;
                    this.CheckPlausibility();
                    this.ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the list of emu ranges.
        /// </summary>
        public IList<IMemoryRange> EmuRanges
        {
            get
            {
                // This returns the backing list itself. Edits made directly through it are not
                // followed by CheckPlausibility or the Modified flag, unlike AddNewEmuRange and
                // RemoveEmuRange.
                return m_emuRanges;
            }
        }

        /// <summary>
        /// Gets or sets the start index.
        /// </summary>
        public uint StartIndex
        {
            get
            {
                return this.m_StartIndex;
            }

            set
            {
                if (this.m_StartIndex != value)
                {
                    this.m_StartIndex = value;
                    this.CheckPlausibility();
                    this.ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the list of target ranges.
        /// </summary>
        public IList<IMemoryRange> TargetRanges
        {
            get
            {
                return m_targetRanges;
            }
        }

        /// <summary>
        /// Gets the error messages
        /// </summary>
        public ICollection<string> ErrorMessages
        {
            get
            {
                // This is the same set that CheckPlausibility clears and refills. Per-range
                // messages are kept on each range and do not appear here.
                return errorMessages;
            }
        }


        /// <summary>
        /// Checks the plausibility.
        /// </summary>
        public virtual void CheckPlausibility()
        {
            // With the suppressor's flag off, the method returns before clearing anything, so
            // messages from the last run stay in place.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
                return;

            // All clearing, checking and logging happens inside this using scope for the
            // ProjectValidation category, which is disposed when the check ends.
            using (new CategoryManager(Categories.ProjectValidation))
            {
                // clear error messages
                errorMessages.Clear();
                // Range messages are cleared before any check, so each range keeps only the errors
                // from this run.
                foreach (IMemoryRange range in m_emuRanges)
                {
                    range.ErrorMessages.Clear();
                }
                foreach (IMemoryRange range in m_targetRanges)
                {
                    range.ErrorMessages.Clear();
                }

                // verify the count
                if (Count > 0x1000 || Count < 1)
                {
                    // Count must lie between 1 and 0x1000 (4096) inclusive. A value such as 0 or
                    // 4097 gives this message, and the index check below is skipped.
                    string errMessage = LoadErrorMessage("HandleCountOutOfRange");
                    errorMessages.Add(errMessage);
                    ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                }

                // verify the index 
                else
                {
                    try
                    {
                        checked
                        {
                            {
                                // The sum is built in 64 bits so it cannot wrap, and the checked
                                // cast to 32 bits throws when the last index, StartIndex + Count -
                                // 1, passes 0xFFFFFFFF. For example, StartIndex 0xFFFFFFFF with
                                // Count 1 gives 0xFFFFFFFF and passes, while Count 2 gives
                                // 0x100000000 and throws.
                                var idx = StartIndex + (UInt64)Count - 1;
                                UInt32 x = (UInt32)idx;
                            }
                        }
                    }
                    catch (OverflowException)
                    {
                        string errMessage = LoadErrorMessage("HandleIndexOutOfRange");
                        errorMessages.Add(errMessage);
                        ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                    }
                }

                // verify the number of emu ranges
                if (m_emuRanges.Count == 0)
                {
                    // ErrorMessages returns the same set as errorMessages, so this message lands
                    // in the handle's set like the others.
                    string errMessage = LoadErrorMessage("ZeroEmuRanges");
                    ErrorMessages.Add(errMessage);
                    ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                }
                if (m_emuRanges.Count > 4096)
                {
                    // The number of emu ranges must be between 1 and 4096. The per-range checks
                    // below still run in either failing case.
                    string errMessage = LoadErrorMessage("TooManyEmuRanges");
                    errorMessages.Add(errMessage);
                    ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                }



                // verify values of emu ranges
                foreach (IMemoryRange m in m_emuRanges)
                {
                    // The address and size checks are independent, so one range can collect both
                    // an address message and a size message.
                    m.ErrorMessages.Clear();
                    // verify its address (max 0xfffffffc = 4294967292)
                    if (m.Address > 0xfffffffc)
                    {
                        // Any address above 0xFFFFFFFC is rejected.
                        string errMessage = LoadErrorMessage("EmuRangeAddressOutOfRange");

                        m.ErrorMessages.Add(errMessage);
                        ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                    }

                    // verify its size (len 3)
                    if ((m.Size < 3) || (m.Size > 16777216))
                    {
                        // An emu range's size must be between 3 and 0x1000000 (16777216) bytes.
                        // Only a size in that range goes on to the end-address check.
                        string errMessage = LoadErrorMessage("EmuRangeSizeOutOfRange");
                        m.ErrorMessages.Add(errMessage);
                        ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                    }
                    else
                    {
                        try
                        {
                            checked
                            {
                                {
                                    // The range's last byte, Address + Size - 1, must fit in 32
                                    // bits, and an overflow reuses the size message. For example,
                                    // Address 0xFFFFFF00 with Size 0x100 ends at 0xFFFFFFFF and
                                    // passes, while Size 0x101 throws.
                                    var idx = m.Size + (UInt64)m.Address - 1;
                                    UInt32 x = (UInt32)idx;
                                }
                            }
                        }
                        catch (OverflowException)
                        {
                            string errMessage = LoadErrorMessage("EmuRangeSizeOutOfRange");
                            m.ErrorMessages.Add(errMessage);
                            ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                        }
                    }
                }

                // verify the number of target ranges
                if (m_targetRanges.Count == 0)
                {
                    // Target ranges follow the same count rule as emu ranges: at least one and at
                    // most 4096.
                    string errMessage = LoadErrorMessage("ZeroFlashRanges");
                    ErrorMessages.Add(errMessage);
                    ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                }
                if (m_targetRanges.Count > 4096)
                {
                    string errMessage = LoadErrorMessage("TooManyFlashRanges");
                    ErrorMessages.Add(errMessage);
                    ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                }


                // verify values of target ranges
                foreach (IMemoryRange m in m_targetRanges)
                {
                    // As with emu ranges, one target range can collect both an address message and
                    // a size message.
                    m.ErrorMessages.Clear();
                    // verify its address (max 0xfffffffc = 4294967292)
                    if (m.Address > 0xfffffffc)
                    {
                        string errMessage = LoadErrorMessage("FlashRangeAddressOutofRange");

                        m.ErrorMessages.Add(errMessage);
                        ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                    }

                    // verify its size (len 3)
                    if ((m.Size < 3) || (m.Size > 67108864))
                    {
                        // Target ranges allow sizes up to 0x4000000 (67108864), four times the emu
                        // limit, with the same minimum of 3.
                        string errMessage = LoadErrorMessage("FlashRangeSizeOutOfRange");

                        m.ErrorMessages.Add(errMessage);
                        ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                    }
                    else
                    {
                        try
                        {
                            checked
                            {
                                {
                                    // This is the same 32-bit end-address check as for emu ranges:
                                    // for example, Address 0xFFFFFFF0 with Size 0x11 ends at
                                    // 0x100000000 and fails.
                                    var idx = m.Size + (UInt64)m.Address - 1;
                                    UInt32 x = (UInt32)idx;
                                }
                            }
                        }
                        catch (OverflowException)
                        {
                            string errMessage = LoadErrorMessage("FlashRangeSizeOutOfRange");
                            m.ErrorMessages.Add(errMessage);
                            ServiceProxy.Logging.AddEntry(errMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// On plausibility checked.
        /// </summary>
        public event VoidEventHandler PlausibilityChecked;

        /// <summary>
        /// Add an Emu memory range.
        /// </summary>
        public void AddNewEmuRange()
        {
            // Every add method sets the range's parent to this handle before inserting it, then
            // rechecks and marks the handle modified.
            IMemoryRange m = new MemoryRange();
            m.ModificationController.Parent = this;
            m_emuRanges.Add(m);
            this.CheckPlausibility();
            this.ModificationController.Modified = true;
        }

        /// <summary>
        /// Add an Emu memory range.
        /// </summary>
        /// <param name="m">this parameter can specify the range from existing data.</param>
        public void AddNewEmuRange(IMemoryRange m)
        {
            // A null argument throws at this assignment, before the list is changed.
            m.ModificationController.Parent = this;
            m_emuRanges.Add(m);
            this.CheckPlausibility();
            this.ModificationController.Modified = true;
        }

        /// <summary>
        /// Add a target flash range.
        /// </summary>
        /// <param name="m">this parameter can specify the range from existing data.</param>
        public void AddNewFlashRange(IMemoryRange m)
        {
            m.ModificationController.Parent = this;
            m_targetRanges.Add(m);
            this.CheckPlausibility();
            this.ModificationController.Modified = true;
        }

        /// <summary>
        /// Add a flash range.
        /// </summary>
        public void AddNewFlashRange()
        {
            IMemoryRange m = new MemoryRange();
            m.ModificationController.Parent = this;
            m_targetRanges.Add(m);
            this.CheckPlausibility();
            this.ModificationController.Modified = true;
        }


        /// <summary>
        /// Delete an Emu Memory  Range
        /// </summary>
        public void RemoveEmuRange(IMemoryRange range)
        {
            // List.Remove returns false for a range that is not in the list, but the check and the
            // Modified flag still run. The removed range's parent is left unchanged.
            m_emuRanges.Remove(range);
            this.CheckPlausibility();
            this.ModificationController.Modified = true;
        }

        /// <summary>
        /// Delete a flash range.
        /// </summary>
        public void RemoveFlashRange(IMemoryRange range)
        {
            m_targetRanges.Remove(range);
            this.CheckPlausibility();
            this.ModificationController.Modified = true;
        }

        protected string LoadErrorMessage(string errorString)
        {
            // The key is the prefix plus the given name, so "HandleCountOutOfRange" becomes
            // "Text.FlashRangeSpecific.Plausibility.HandleCountOutOfRange".
            string errorMsgKey = string.Format("Text.FlashRangeSpecific.Plausibility.{0}", errorString);
            string errorMessage = ServiceProxy.ResourceService.LoadString(errorMsgKey);
            return errorMessage;
        }

        protected string LoadErrorMessage(string errorString, UInt64 objectValue, UInt64 mcuValue)
        {
            string errorMsgKey = string.Format("Text.FlashRangeSpecific.Plausibility.{0}", errorString);
            string errorMessage = ServiceProxy.ResourceService.LoadString(errorMsgKey);
            // The loaded text is used as a format string, with placeholders {0} and {1} filled
            // with the object value and the MCU value in decimal.
            return string.Format(errorMessage, objectValue, mcuValue);
        }

        protected string LoadErrorMessageHex(string errorString, UInt64 objectValue, UInt64 mcuValue)
        {
            string str = ServiceProxy.ResourceService.LoadString(string.Format("Text.FlashRangeSpecific.Plausibility.{0}", errorString));
            // The values are formatted as uppercase hexadecimal with no prefix, so 255 becomes
            // "FF".
            return string.Format(str, objectValue.ToString("X"), mcuValue.ToString("X"));
        }


        protected bool IsPowerOfTwo(UInt64 x)
        {
            // x & (x - 1) clears the lowest set bit, so the result is zero only when exactly one
            // bit is set. For example, 8 & 7 = 0 gives true, while 12 & 11 = 8 gives false. The x
            // != 0 test excludes zero, for which x - 1 would wrap.
            return (x != 0) && ((x & (x - 1)) == 0);
        }
    }
}
