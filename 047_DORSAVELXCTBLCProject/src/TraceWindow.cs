/*
 * Represents one trace window: an inclusive address range with an optional physical address and a
 * set of lowercase feature settings. It converts the window to and from the exported TRACE_WINDOW
 * element. The setters keep start, end and size consistent, and a change to the start or physical
 * address asks the owning collection to reassign the window's memory segment. If checks are
 * globally enabled, most changes then run the owner's plausibility check between BeginModification
 * and EndModification. Feature values are checked against the configuration's feature definitions,
 * and unknown values are replaced by the feature's default.
 */
using System;
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{

    internal class TraceWindow : ITraceWindow
    {
        private IModificationController modificationController;
        private ulong startAddress;
        private ulong endAddress;
        private ulong size;
        private ulong physicalAddress;
        /// <summary>
        /// SetTraceFeature and the two-argument GetTraceFeature store keys in lowercase, and each
        /// value is a comma-separated, sorted list.
        /// </summary>
        private Dictionary<string, string> traceFeatures = new Dictionary<string, string>();
        private MemorySegmentStatus status;
        private ITraceWindows owner;
        private IConfigMemorySegment _configMemorySegment;

        /// <summary>
        /// Source of the feature definitions that SetTraceFeature validates against.
        /// </summary>
        private IConfiguration configuration;

        /// <summary>
        /// The controller is tied to this window as its owner and to the collection as its parent.
        /// </summary>
        public TraceWindow(ITraceWindows owner, IConfiguration config)
        {
            this.owner = owner;
            this.modificationController = new ModificationController();
            this.modificationController.Owner = this;
            this.modificationController.Parent = owner;
            this.configuration = config;
        }


        public IModificationController ModificationController
        {
            get { return this.modificationController; }
        }

        public ulong StartAddress
        {
            get { return this.startAddress; }
            set
            {
                if (this.startAddress != value)
                {
                    // The physical address follows the start only when it equalled the old start.
                    // Example: with start 0x1000, physical 0x1000 and size 0x100, setting start
                    // 0x2000 moves the end to 0x20FF and the physical address to 0x2000. A
                    // physical address of 0x5000 would stay where it is.
                    bool physicalAddressWasUpdated = this.startAddress == this.physicalAddress;
                    this.startAddress = value;
                    this.AdjustEndValue();
                    if (physicalAddressWasUpdated)
                    {
                        physicalAddress = this.startAddress;
                    }
                    // Runs after both addresses are final, so the segment assignment sees the new
                    // values.
                    owner.UpdateMemorySegmentAssigment(this);
                    this.StartPlausiCheck();
                }
            }
        }

        public ulong EndAddress
        {
            get { return this.endAddress; }
            set
            {
                if (this.endAddress != value)
                {
                    this.endAddress = value;
                    // With start 0x1000 and end 0x10FF the size becomes 0x100. An end below the
                    // start gives size 0.
                    AdjustSizeValue();
                    this.StartPlausiCheck();
                }
            }
        }

        /// <summary>
        /// Changing the size moves the end, and a size of 0 leaves the end where it was.
        /// </summary>
        public ulong Size
        {
            get { return this.size; }
            set
            {
                if (this.size != value)
                {
                    this.size = value;
                    this.AdjustEndValue();
                    this.StartPlausiCheck();
                }
            }
        }

        public ulong PhysicalAddress
        {
            get { return this.physicalAddress; }
            set 
            { 
                if (this.physicalAddress != value)
                {
                    this.physicalAddress = value;
                    owner.UpdateMemorySegmentAssigment(this);
                    this.StartPlausiCheck();
                }
            }
        }

        public IDictionary<string, string> TraceFeatures
        {
            get { return this.traceFeatures; }
        }

        /// <summary>
        /// Reading re-evaluates the range first: a start above the end forces
        /// AddressRangeOutOfBounds, and a window that was out of bounds returns to Ok once its
        /// range is valid. Any other status is kept, and these updates do not set the modified
        /// flag.
        /// </summary>
        public MemorySegmentStatus Status
        {
            get 
            {
                this.UpdateStatus();
                return this.status; 
            }
            set 
            {
                if (this.status != value)
                {
                    this.status = value;
                    this.ModificationController.Modified = true;
                }
            }
        }

        public IConfigMemorySegment ConfigMemorySegment
        {
            get { return this._configMemorySegment; }
            set
            {
                this._configMemorySegment = value;
            }
        }

        public IConfiguration Configuration
        {
            get { return this.configuration; }
        }

        /// <summary>
        /// Ranges are inclusive. The result is -1 when this window ends before the other begins, 1
        /// when it starts after the other ends, and 0 on any overlap. Example: 0x100-0x1FF against
        /// 0x200-0x2FF gives -1, but against 0x1FF-0x2FF it gives 0.
        /// </summary>
        public int GetRelativeOrder(ITraceWindow other)
        {
            if (this.EndAddress < other.StartAddress)
            {
                return -1;
            }
            if (this.StartAddress > other.EndAddress)
            {
                return 1;
            }
            return 0;
        }


        /// <summary>
        /// The window counts as inside when its start and end both lie within the segment's virtual
        /// address and end, inclusive. A failure sets the status directly without the modified
        /// flag, and success leaves the status unchanged.
        /// </summary>
        public bool CheckLocationAgainstMemorySegment(IProjectMemorySegment segment)
        {
            if ((this.startAddress >= segment.VirtualAddress) &&
                (this.endAddress <= segment.EndAddress))
            {
                return true;
            }

            this.status = MemorySegmentStatus.OutOfMemorySegment;
            return false;
        }

        /// <summary>
        /// Both ends count: a window 0x100-0x1FF contains 0x100 and 0x1FF but not 0x200.
        /// </summary>
        public bool ContainsAddress(ulong address)
        {
            return (this.StartAddress <= address) && (!(this.EndAddress < address));
        }

        /// <summary>
        /// Key and value are lowercased, and an unknown key is logged and ignored. Each
        /// comma-separated token is trimmed, and a token that is neither the feature default nor a
        /// known value is logged and replaced by the default. The set removes duplicates and sorts,
        /// so "b, a,b" is stored as "a,b". Storing the same text again changes nothing; otherwise
        /// the window is marked modified and, if doPlausiCheck is set, the check runs.
        /// </summary>
        public void SetTraceFeature(string key, string value, bool doPlausiCheck)
        {
            key = key.ToLower();
            value = value.ToLower();

            SortedSet<string> valueSet = new SortedSet<string>();


            ITraceConfigFeature traceConfigFeature = configuration.ModelData.VisualParameters.MemoryLayout.TraceWindows.connfigFeatureByKey(key);
            if (traceConfigFeature == null)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.TraceWindow.InvalidFeatureKey", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning, new object[] { key, this.StartAddress.ToString("X") });
                return;
            }
            var defaultValue = traceConfigFeature.DefaultValue;

            var tokens = value.Split(',');
            foreach (var token in tokens)
            {
                string itemValue = token.Trim();
                if (itemValue != defaultValue)
                {
                    ITraceConfigValue traceValue = traceConfigFeature.valueByKey(itemValue);

                    if (traceValue == null)
                    {
                        string displayName = ServiceProxy.ResourceService.LoadString(traceConfigFeature.Name);
                        ServiceProxy.Logging.AddResourceEntry("Text.TraceWindow.ValueToDefault", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning, new object[] { itemValue, displayName, this.StartAddress.ToString("X") });
                        itemValue = defaultValue;
                    }
                }

                valueSet.Add(itemValue);
            }

            value = string.Join(",", valueSet);

            if (this.traceFeatures.ContainsKey(key))
            {
                if (this.traceFeatures[key] == value)
                {
                    return;
                }

                this.traceFeatures[key] = value;
            }
            else
            {
                this.traceFeatures.Add(key, value);
            }

            this.modificationController.Modified = true;


            if (doPlausiCheck)
            {
                this.StartPlausiCheck();
            }
        }

        /// <summary>
        /// Does nothing while checks are disabled through PlausibilityCheckSuppressor.
        /// </summary>
        private void StartPlausiCheck()
        {
            if (FunctionLibrary.PlausibilityCheckSuppressor.PlausiCheckEnabled == true)
            {
                this.owner.ModificationController.BeginModification();
                this.owner.PlausibilityCheck();
                this.owner.ModificationController.EndModification();
            }
        }

        /// <summary>
        /// Reading a missing key stores the lowercased default, so that feature is exported
        /// afterwards. This insertion does not set the modified flag.
        /// </summary>
        public String GetTraceFeature(String key, String defaultValue)
        {
            key = key.ToLower();
            defaultValue = defaultValue.ToLower();

            if (!this.traceFeatures.ContainsKey(key))
            {
                this.traceFeatures.Add(key, defaultValue);
            }

            return this.traceFeatures[key];
        }

        /// <summary>
        /// This overload does not lowercase the key, so the key must be passed in lowercase to
        /// match stored keys. A missing key gives null and stores nothing.
        /// </summary>
        public String GetTraceFeature(String key)
        {
            if (this.traceFeatures.ContainsKey(key))
            {
                return this.traceFeatures[key];
            }

            return null;
        }

        /// <summary>
        /// The start is set first so that the physical address, set next, is compared against the
        /// final start; without an explicit physical address it equals the start. Setting the size
        /// last computes the end. Features are applied without a plausibility check each, though
        /// the address setters may still run one.
        /// </summary>
        public void Populate(TRACE_WINDOW traceWindow)
        {
            this.StartAddress = traceWindow.StartAddress;
            if (traceWindow.PHYSICAL_ADDRESSSpecified)
            {
                this.PhysicalAddress = traceWindow.PHYSICAL_ADDRESS;
            }
            else
            {
                this.PhysicalAddress = this.StartAddress;
            }

            this.Size = traceWindow.Size;

            if (traceWindow.XETK_CONFIG_PAIRS != null)
            {
                foreach (TRACE_WINDOWCONFIG extensionLayer in traceWindow.XETK_CONFIG_PAIRS)
                {
                    this.SetTraceFeature(extensionLayer.PARAMETER, extensionLayer.VALUE, false);
                }
            }
        }

        public void ExtractData(TRACE_WINDOW traceWindow)
        {
            traceWindow.StartAddress = this.StartAddress;
            traceWindow.Size = this.Size;

            // The physical address is exported only when it differs from the start, matching
            // Populate, which falls back to the start.
            if (this.PhysicalAddress != this.StartAddress)
            {
                traceWindow.PHYSICAL_ADDRESSSpecified = true;
                traceWindow.PHYSICAL_ADDRESS = this.PhysicalAddress;
            }
            else
            {
                traceWindow.PHYSICAL_ADDRESSSpecified = false;
            }

            // Entries whose value equals the fixed marker string below are left out. The counting
            // pass sizes the array, which is assigned even when empty.
            int counter = 0;
            foreach (KeyValuePair<string, string> config in this.traceFeatures)
            {
                if (!config.Value.Equals("861a24f2-0ccd-49f4-ba3c-4fe3229badb8"))
                {
                    counter++;
                }
            }

            traceWindow.XETK_CONFIG_PAIRS = new TRACE_WINDOWCONFIG[counter];

            if (counter > 0)
            {
                int i = 0;
                foreach (KeyValuePair<string, string> config in this.traceFeatures)
                {
                    if (!config.Value.Equals("861a24f2-0ccd-49f4-ba3c-4fe3229badb8"))
                    {
                        TRACE_WINDOWCONFIG traceWindowConfig = new TRACE_WINDOWCONFIG();
                        traceWindowConfig.PARAMETER = config.Key;
                        traceWindowConfig.VALUE = config.Value;
                        traceWindow.XETK_CONFIG_PAIRS[i++] = traceWindowConfig;
                    }
                }
            }

            traceWindow.ETK_XETK_REF = new ulong[1];
        }

        /// <summary>
        /// With start 0x1000 and size 0x100 the end becomes 0x10FF.
        /// </summary>
        private void AdjustEndValue()
        {
            if (size > 0)
            {
                endAddress = startAddress + size - 1;
            }
        }

        private void AdjustSizeValue()
        {
            if (endAddress >= startAddress)
            {
                size = endAddress - startAddress + 1;
            }
            else
            {
                // size can't be negative
                size = 0;
            }
        }

        /// <summary>
        /// Only the out-of-bounds state is set or cleared here; other statuses are left alone.
        /// </summary>
        private void UpdateStatus()
        {
            if (this.startAddress > this.endAddress)
            {
                this.status = MemorySegmentStatus.AddressRangeOutOfBounds;
            }
            else
            {
                if (this.status == MemorySegmentStatus.AddressRangeOutOfBounds)
                {
                    this.status = MemorySegmentStatus.Ok;
                }
            }
        }
    }
}
