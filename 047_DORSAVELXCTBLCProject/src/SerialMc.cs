/*
 * Works out which microcontroller of the model the configuration's MCU feature value selects, and
 * checks every memory segment of the configuration against that microcontroller's memory
 * descriptors. Each check sets the segment status to Valid, Invalid or Warning and logs what it
 * finds. The constructor finds the configuration feature whose key matches the model's MCU feature
 * and calls Initialize, which selects the microcontroller and subscribes to feature value changes
 * and workspace user mode changes. A new active microcontroller or memory config identifier runs
 * PlausibilityCheck, which rechecks all segments and then raises both events. Failed segments are
 * remembered, so a user mode switch can flip them between Invalid and Warning without a recheck.
 */
using System;
using System.Collections.Generic;
using FunctionLibrary;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Checks the memory segments of a configuration against the memory descriptors of the active microcontroller.
    /// </summary>
    public class SerialMc : IMemoryLayoutCalculator, IMemoryLayoutTableDependent
    {
        private readonly IConfigMemorySegments _memorySegments;
        /// <summary>
        /// All microcontrollers of the model; the active one is picked from this array by type Id
        /// and Name.
        /// </summary>
        private IMcu[] mcus;
        private IMcu activeMcu;
        private DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature;
        private IConfigFeature configFeature;
        private DORSAVEL.XCT.BLC.Model.LertVersions lertVersion;

        /// <inheritdoc/>
        public event DORSAVEL.XCT.BLC.Model.McuEventHandler AfterActiveMcuChanged;

        /// <inheritdoc/>
        public event MemoryLayoutCalculatorEventHandler AfterMemoryLayoutRecalculationEventHandler;

        /// <summary>
        /// Only compared and stored in SetMemoryConfigIdentifier, where a different value triggers
        /// a recheck.
        /// </summary>
        private string memoryConfigIdentifier;

        /// <summary>
        /// Segments whose last descriptor check failed, so their status follows the current user
        /// mode; a segment is added on failure and removed at the start of each new check.
        /// </summary>
        private List<IConfigMemorySegment> _userModeDependentSegments = new List<IConfigMemorySegment>();


        public SerialMc(IConfigData config, DORSAVEL.XCT.BLC.Model.IModelData model)
        {

            // On this and the next early return, mcus, activeMcu and _memorySegments stay null,
            // ActiveMcu returns null, and CheckMemorySegment passes every segment.
            if (model == null) return;   // required for legacy ASAP1B2XCP projects

            if (model.MemoryHandling.Mcus == null || model.MemoryHandling.Mcus.Length == 0)
                return;

            mcus = model.MemoryHandling.Mcus;

            if (config != null)
            {
                _memorySegments = config.ConfigMemorySegments;

                modelFeature = model.ConfigFeatureHandling.GetMcuFeature();
                if (modelFeature == null) return;

                // Every configuration feature with the model feature's key is passed to
                // Initialize; with several matches the last one wins, because Initialize
                // unsubscribes the feature it held before.
                foreach (IConfigFeature cf in config.ConfigFeatures.ConfigFeature)
                {
                    if (cf.Key == modelFeature.Key)
                    {
                        Initialize(modelFeature, cf);
                    }
                }

            }

        }

        /// <inheritdoc/>
        public IMcu ActiveMcu
        {
            get { return activeMcu; }
        }

        /// <inheritdoc/>
        public void SetMemoryConfigIdentifier(string identifier)
        {
            // Nothing happens while no microcontroller is active, or when the same identifier is
            // set again.
            if (activeMcu != null && identifier != memoryConfigIdentifier)
            {
                memoryConfigIdentifier = identifier;
                PlausibilityCheck();
            }
        }

        /// <inheritdoc/>
        public DORSAVEL.XCT.BLC.Model.LertVersions LertVersion
        {
            set { lertVersion = value; }
        }

        /// <inheritdoc/>
        public void Initialize(DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature, IConfigFeature configFeature)
        {
            // Detaches from the previously held feature so a repeated Initialize leaves no handler
            // on it.
            if (this.configFeature != null) this.configFeature.AfterValueChanged -= OnConfigFeatureValueChanged;

            this.configFeature = configFeature;
            this.modelFeature = modelFeature;

            // Picks the microcontroller before subscribing, so the handler only sees later value
            // changes.
            SelectActiveMcu();

            configFeature.AfterValueChanged += OnConfigFeatureValueChanged;
            WorkspaceProxy.Workspace.UserModeChanged += OnUserModeChanged;
        }

        /// <summary>
        /// Maps the feature value to the MCU type of the first state with that value, then takes
        /// the microcontroller whose type matches both Id and Name. If no state or no
        /// microcontroller matches, activeMcu keeps its previous value instead of becoming null.
        /// </summary>
        private void SelectActiveMcu()
        {

            IMcuType currentMcu = null;

            // search key value pair in the model for matching id
            foreach (IState state in modelFeature.States)
            {
                if (state.Value == configFeature.Value)
                {
                    currentMcu = state.Mcu.Mcu;
                    break;
                }
            }

            if (currentMcu == null) return;

            foreach (IMcu mcu in mcus)
            {
                if (mcu.Type.Id == currentMcu.Id && mcu.Type.Name == currentMcu.Name)
                {
                    activeMcu = mcu;
                    return;
                }
            }

            return;
        }

        /// <inheritdoc/>
        private void OnConfigFeatureValueChanged(IConfigFeature sender, EventArgs e)
        {

            IMcu oldMcu = activeMcu;
            SelectActiveMcu();

            // Compares references, so a value that maps to the same microcontroller, or to none,
            // causes no recheck.
            if (activeMcu != oldMcu)
            {
                PlausibilityCheck();
            }

        }

        /// <inheritdoc/>
        private void OnUserModeChanged(object sender, EventArgs args)
        {

            // Only segments recorded by a failed check are touched; nothing is rechecked against
            // descriptors here.
            if (_userModeDependentSegments.Count > 0)
            {

                // create array copy so we can modify the list
                IConfigMemorySegment[] relSegments = _userModeDependentSegments.ToArray();

                bool aUpdateOccured = false;

                UserMode userMode = (sender as IWorkspace).Mode;
                // Same rule as in CheckAgainsMemoryDescriptors: Default mode makes a failed
                // segment Invalid, any other mode makes it Warning.
                MemorySegmentStatus newStatus = userMode == UserMode.Default ? MemorySegmentStatus.Invalid : MemorySegmentStatus.Warning;

                // The status changes are grouped between BeginModification and EndModification on
                // the segment collection.
                _memorySegments.ModificationController.BeginModification();

                foreach (IConfigMemorySegment seg in relSegments)
                {
                    // A segment no longer in the configuration is dropped from the list instead of
                    // being updated; this is why the loop walks the array copy.
                    if (_memorySegments.MemorySegment.Contains(seg))
                    {
                        seg.Status = newStatus;
                        aUpdateOccured = true;
                    }
                    else
                    {
                        // segment isn't part of configuration anymore
                        _userModeDependentSegments.Remove(seg);
                    }
                }

                _memorySegments.ModificationController.EndModification();

                // The memory layout change is reported only when at least one status was actually
                // set.
                if (aUpdateOccured)
                {
                    _memorySegments.Owner.Configuration.OnMemoryLayoutChanged();
                }
            }

        }

        private void PlausibilityCheck()
        {
            // While checks are suppressed, neither the segment checks nor the two events run.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            using (var abort = new CategoryManager(Categories.MemoryLayoutCalculation))
            {
                CheckMemorySegments();

                // Both events are raised after the segments were checked, also when only the
                // memory config identifier changed and the microcontroller did not.
                if (AfterActiveMcuChanged != null)
                    AfterActiveMcuChanged(activeMcu);

                if (AfterMemoryLayoutRecalculationEventHandler != null)
                {
                    AfterMemoryLayoutRecalculationEventHandler(this);
                }
            }
        }

        private void CheckMemorySegments()
        {
            // Null when the constructor got no configuration.
            if (_memorySegments == null)
                return;

            foreach (IConfigMemorySegment segment in _memorySegments.MemorySegment)
            {
                CheckMemorySegment(segment);
            }
        }

        /// <inheritdoc/>
        public bool CheckMemorySegment( IConfigMemorySegment segment )
        {
            // With no active microcontroller there is nothing to check against, so every segment
            // passes and keeps its status.
            if ( activeMcu == null )
                return true;

            // Reserved, DAQ list and event memory segments are never checked against descriptors.
            if ( segment.ProjectMemorySegment.IsReserved ||
                 segment.ProjectMemorySegment.Type == MemorySegmentType.DaqListMemory ||
                 segment.ProjectMemorySegment.Type == MemorySegmentType.EventMemory
                )
            { // no check for reserved segments

                ResetStaleStatus( segment );
                return true;
            }
            
            return CheckAgainsMemoryDescriptors( segment );

        }
        

        /// <summary>
        /// Resets a leftover Invalid or Warning of a segment that passes unchecked, so a segment
        /// that became reserved, changed type or has nothing to be checked against no longer shows
        /// an old error.
        /// </summary>
        private static void ResetStaleStatus( IConfigMemorySegment segment )
        {
            if ( segment.Status == MemorySegmentStatus.Invalid || segment.Status == MemorySegmentStatus.Warning )
            {
                segment.Status = MemorySegmentStatus.Valid;
            }
        }

        /// <summary>
        /// Checks whether the segment lies completely within the matching memory descriptors of the active microcontroller.
        /// </summary>
        /// <param name="segment">The memory segment to check.</param>
        /// <returns>True if the segment is located validly, otherwise false.</returns>
        private bool CheckAgainsMemoryDescriptors( IConfigMemorySegment segment )
        {

            // Removed first, so the segment is recorded again only if this check fails.
            _userModeDependentSegments.Remove(segment);

            // no check, no features definded in the model, like DORSAVEL ASAP2BXCP Demo A ( 1.1 )
            if ( activeMcu.McuMemoryConfig.MemoryDescriptors == null ||
                 activeMcu.McuMemoryConfig.MemoryDescriptors.Length == 0 )
            {
                ResetStaleStatus( segment );
                return true;
            }

            // read-only memory segments
            if ( segment.Access == MemorySegmentAccess.R )
            {
                // Read-only segments are not checked against descriptors.
                ResetStaleStatus( segment );
                return true;
            }
            
            IProjectMemorySegment projectMemorySegment = segment.ProjectMemorySegment;
            List< IAddressRange > assignedMemoryDescriptors = new List< IAddressRange >( );

            // # of segments
            foreach ( IMemoryDescriptor descriptor in activeMcu.McuMemoryConfig.MemoryDescriptors )
            {

                // A descriptor is used only if its type matches the segment type and its access
                // fits the segment access according to CheckAccess.
                if ( MemoryLayoutCalculatorLib.IsMemorySegmentTypeMatching( descriptor.Type, projectMemorySegment.Type ) &&
                     CheckAccess( segment.Access, descriptor.Access ) )
                {
                    // End addresses are inclusive: a descriptor at 0x1000 with size 0x100 covers
                    // 0x1000 to 0x10FF.
                    assignedMemoryDescriptors.Add( new AddressRange( descriptor.Address, descriptor.Address + descriptor.Size - 1 ) );
                }
            }

            List< IAddressRange > memorySegmentAddressRanges = new List<IAddressRange>();
            // The segment range is inclusive the same way: 0x1080 with size 0x100 gives 0x1080 to
            // 0x117F, which the single descriptor above would not cover.
            memorySegmentAddressRanges.Add( new AddressRange( projectMemorySegment.VirtualAddress, projectMemorySegment.VirtualAddress + projectMemorySegment.Size - 1 ) );
            List< IAddressRange > notIncludedSum;

            if ( AddressRange.RangeSetCompletelyCovered( memorySegmentAddressRanges, assignedMemoryDescriptors, out notIncludedSum ) )
            {
                // On success only an Invalid status is reset to Valid; other statuses are left as
                // they are.
                if ( segment.Status == MemorySegmentStatus.Invalid )
                {
                    segment.Status = MemorySegmentStatus.Valid;
                }
                return true;
            }
            else
            {

                // The current workspace mode decides whether the failure counts as an error or
                // only a warning.
                if ( WorkspaceProxy.Workspace.Mode == UserMode.Default )
                {
                    segment.Status = MemorySegmentStatus.Invalid;
                    // The message gets the virtual address and size as hexadecimal text, plus the
                    // resource name of the segment type.
                    ServiceProxy.Logging.AddResourceEntry( "Text.MemorySegment.InvalidLocated", LoggingLevel.Default, projectMemorySegment.VirtualAddress.ToString( "X" ), projectMemorySegment.Size.ToString( "X" ), MemorySegmentTypeToString( projectMemorySegment ) );
                }
                else
                {
                    segment.Status = MemorySegmentStatus.Warning;
                    ServiceProxy.Logging.AddResourceEntry( "Text.MemorySegment.Unknown", LoggingLevel.TransitionWarning, projectMemorySegment.VirtualAddress.ToString( "X" ), projectMemorySegment.Size.ToString( "X" ), MemorySegmentTypeToString( projectMemorySegment ) );
                }

                // Recorded so that OnUserModeChanged can switch this segment between Invalid and
                // Warning later.
                _userModeDependentSegments.Add(segment);

                return false;
            }
        }
        
        private string MemorySegmentTypeToString( IProjectMemorySegment segment )
        {
            // The resource key is built from the enum name, for example type Code gives
            // "Text.MemoryLayout.Type.Code".
            return ServiceProxy.ResourceService.LoadString( string.Format( "Text.MemoryLayout.Type.{0}", segment.Type.ToString() ) );
        }

        /// <summary>
        /// Checks whether the access of a memory segment fits the access of a memory descriptor.
        /// </summary>
        /// <param name="segmentAccess">The access of the memory segment.</param>
        /// <param name="descriptorAccess">The access of the memory descriptor.</param>
        /// <returns>True if the accesses fit, otherwise false.</returns>
        private bool CheckAccess( MemorySegmentAccess segmentAccess, DORSAVEL.XCT.BLC.Model.MemoryDescriptorAccess descriptorAccess )
        {
            // If descriptor is RAM and memory segment is not RW, return FALSE
            if (descriptorAccess == DORSAVEL.XCT.BLC.Model.MemoryDescriptorAccess.RAM && segmentAccess != MemorySegmentAccess.RW)
                return false;

            // If descriptor is ROM and memory segment is not RONLY, return FALSE
            if (descriptorAccess == DORSAVEL.XCT.BLC.Model.MemoryDescriptorAccess.ROM && segmentAccess != MemorySegmentAccess.R)
                return false;

            return true;
        }

        ///<inheritdoc/>
        public ulong GetMaxMemorySize()
        {
            // The largest unsigned 32-bit value.
            return 0xFFFFFFFFUL;
        }

    }

}
