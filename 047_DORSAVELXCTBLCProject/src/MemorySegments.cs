using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implementation of a <see cref="IMemorySegments"/> collection.
    /// </summary>
    public class MemorySegments : IMemorySegments, IMemoryLayoutTableDependent, IModifiable
    {
        /// <summary>
        /// A list which contains all members of the memory segments collection.
        /// </summary>
        private List<IMemorySegment> m_lstMemorySegments = new List<IMemorySegment>();

        /// <summary>
        /// The configuration data reference
        /// </summary>
        private IConfigData m_pConfigData = null;

        /// <summary>
        /// The project data reference
        /// </summary>
        private IProjectData m_pProjectData = null;
        /// <summary>
        /// Reference to the memory layout calculator of this <see cref="IMemorySegments"/> object.
        /// </summary>
        /// <seealso cref="IMemorySegments.MemoryLayoutCalculator"/>
        private IMemoryLayoutCalculator memLayoutCalculator = null;

        /// <summary>
        /// The version of the Loadable Emulator RunTime.
        /// </summary>
        LertVersions lertVersion = LertVersions.ETK;

        /// <summary>
        /// A reference to the ModificationController of this object.
        /// </summary>
        private IModificationController _modificationController = null;

        /// <summary>
        /// Constructor which is called if the property group is part of a normal configuration.
        /// </summary>
        /// <param name="configData">The configuration data.</param>
        public MemorySegments(IConfigData configData)
        {
            // Unsubscribing before the field is assigned does nothing, because m_pConfigData is
            // still null at this point and the guard in UnregisterEvents skips the call.
            UnregisterEvents();
            m_pConfigData = configData;
            InitializeModificationController(configData.Configuration);
            // The subscription is made only when the project data and its calibration handles
            // already exist. If they are created later, this instance never hears about LERT
            // version changes.
            RegisterEvents();
        }

        /// <summary>
        /// Constructor which is called if the property group is NOT part of a normal configuration.
        /// An example is the "BuildConfiguration" property group.
        /// </summary>
        /// <param name="projectData">The project data.</param>
        public MemorySegments(IProjectData projectData)
        {
            // This constructor leaves m_pConfigData null and registers no events. Members that
            // read m_pConfigData, such as ExtractTraceWindowsFromMemorySegment and
            // LoadDefaultMemoryLayout, need a configuration-based instance.
            m_pProjectData = projectData;
            InitializeModificationController(projectData.Project);
        }

        /// <summary>
        /// The collection reports itself as Owner and hands modification state up to the given
        /// parent, which is a configuration or a project depending on the constructor. The parent
        /// is null for the parameterless constructor.
        /// </summary>
        private void InitializeModificationController(IModifiable owner)
        {
            _modificationController = new ModificationController();
            _modificationController.Owner = this;
            _modificationController.Parent = owner;
        }

        /// <summary>
        /// Constructor which is not used by XCT.
        /// It is mandatory because of C++ support.
        /// </summary>
        public MemorySegments()
        {
            // Both the configuration data and the project data stay null here. Only the
            // modification controller is usable until the ConfigData setter is called.
            InitializeModificationController(null);
        }

        private void UnregisterEvents()
        {
            if (m_pConfigData != null && m_pConfigData.ProjectData != null && m_pConfigData.ProjectData.CalibrationHandles != null)
            {
                m_pConfigData.ProjectData.CalibrationHandles.AfterLertVersionChanged -= new CalibrationHandlesEventHandler(AfterLertVersionChanged);
            }
        }

        private void RegisterEvents()
        {
            if (m_pConfigData != null && m_pConfigData.ProjectData != null && m_pConfigData.ProjectData.CalibrationHandles != null)
            {
                m_pConfigData.ProjectData.CalibrationHandles.AfterLertVersionChanged += new CalibrationHandlesEventHandler(AfterLertVersionChanged);
            }
        }

        /// <summary>
        /// Gets the list of all availoble memory segments.
        /// </summary>
        /// <seealso cref="IMemorySegments.MemorySegment"/>
        public List<IMemorySegment> MemorySegment
        {
            get { return m_lstMemorySegments; }
        }

        public event MemorySegmentPropertyDelegate MemorySegmentModified;

        public event VoidEventHandler AfterPlausibilityChecked;

        /// <summary>
        /// Gets or sets the configuration data.
        /// </summary>
        /// <value>The configuration data.</value>
        /// <seealso cref="DORSAVEL.XCT.BLC.Project.IMemorySegments.ConfigData">IMemorySegments.ConfigData</seealso>
        public IConfigData ConfigData
        {
            get
            {
                return m_pConfigData;
            }

            set
            {
                m_pConfigData = value;
            }
        }

        /// <summary>
        /// Gets the project data.
        /// </summary>
        /// <value>The project data.</value>
        /// <seealso cref="IMemorySegments.ProjectData"/>
        public IProjectData ProjectData
        {
            get { return m_pProjectData; }
        }

        /// <summary>
        /// Gets a value indicating whether all Memory segments are plausible.
        /// </summary>
        public bool Valid
        {
            get
            {
                // A segment marked InconsistentFromOtherSegment still counts as valid, because its
                // problem belongs to another segment. An empty collection is valid.
                foreach (IMemorySegment memorySegment in MemorySegment)
                {
                    switch (memorySegment.GetStatus())
                    {
                        case MemorySegmentStatus.Ok:
                        case MemorySegmentStatus.InconsistentFromOtherSegment:
                            {
                                continue;
                            }

                        default:
                            {
                                return false;
                            }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets or sets the memory layout calculator of the memory segment management.
        /// </summary>
        /// <seealso cref="IMemorySegments.MemoryLayoutCalculator"/>
        public IMemoryLayoutCalculator MemoryLayoutCalculator
        {
            get
            {
                return memLayoutCalculator;
            }
            set
            {
                memLayoutCalculator = value;
            }
        }

        /// <summary>
        /// Returns the reference to the ModificationController of this object.
        /// </summary>
        /// <seealso cref="IModifiable.ModificationController"/>
        public IModificationController ModificationController
        {
            get { return _modificationController; }
        }

        /// <summary>
        /// Converts the ohi representation of memory segment access into an XCT representation.
        /// </summary>
        /// <see cref="Access2Ohi(MemorySegmentAccess)"/>
        private MemorySegmentAccess Ohi2Access(xetkAccessType access)
        {
            switch (access)
            {
                case xetkAccessType.ACCESS_EMUALE:
                    {
                        return MemorySegmentAccess.Read;
                    }

                case xetkAccessType.ACCESS_USER:
                    {
                        return MemorySegmentAccess.ReadWrite;
                    }

                case xetkAccessType.ACCESS_IGNORE:
                    {
                        return MemorySegmentAccess.Ignore;
                    }

                default:
                    {
                        return MemorySegmentAccess.Ignore;
                    }
            }
        }

        /// <summary>
        /// The version is cached first so that the following plausibility check already sees the
        /// new value.
        /// </summary>
        private void AfterLertVersionChanged(ICalibrationHandles handles)
        {
            lertVersion = handles.LertVersion;
            PlausibilityCheck();
        }


        /// <summary>
        /// Converts the XCT data model representation of memory segment access into an OHI representation.
        /// </summary>
        /// <see cref="Ohi2Access(xetkAccessType)"/>
        private xetkAccessType Access2Ohi(MemorySegmentAccess access)
        {
            switch (access)
            {
                case MemorySegmentAccess.Read:
                    {
                        return xetkAccessType.ACCESS_EMUALE;
                    }

                case MemorySegmentAccess.ReadWrite:
                    {
                        return xetkAccessType.ACCESS_USER;
                    }

                case MemorySegmentAccess.Ignore:
                    {
                        return xetkAccessType.ACCESS_IGNORE;
                    }

                default:
                    {
                        return xetkAccessType.ACCESS_IGNORE;
                    }
            }
        }

        /* Methods */
        /// <summary>
        /// Extracts the relevant data for building an OHI.
        /// </summary>
        /// <param name="pOhi">The XETK data object.</param>
        /// <param name="useForDownload">Flag signaling that the memory segments are to be used for download to target.</param>
        /// <see cref="IMemorySegments.ExtractCommonData(ETK_XETK_DATA, bool)"/>
        public void ExtractCommonData(ETK_XETK_DATA pOhi, bool useForDownload)
        {
            ExtractCommonMemorySegments(pOhi, useForDownload, m_lstMemorySegments);
        }

        public void ExtractCommonMemorySegments(ETK_XETK_DATA pOhi, bool useForDownload, List<IMemorySegment> a2lMemorySegments)
        {
            List<MEMORY_SEGMENT> convertedSegments = new List<MEMORY_SEGMENT>();

            foreach (IMemorySegment memorySegment in a2lMemorySegments)
            {
                // Segments that are not downloadable are skipped only for download. The skip is
                // logged, so the exported array can be shorter than the collection.
                if (useForDownload && (memorySegment.IsDownloadable == false))
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.ReservedIgnored", LoggingLevel.MsgOutWin, memorySegment.Name);
                    continue;
                }

                MEMORY_SEGMENT ohiSegment = new MEMORY_SEGMENT();
                // The cast yields null for an IMemorySegment that is not a MemorySegment, and that
                // null is passed to the converter.
                OhiXctDataConverter.GetCommonMemorySegmentData(ohiSegment, memorySegment as MemorySegment);
                if (useForDownload)
                {
                    AdaptMemorySegmentTypeForDownload(ohiSegment, memorySegment);
                }
                convertedSegments.Add(ohiSegment);
            }

            // The exported array replaces any segments already present on pOhi.
            pOhi.MEMORY_SEGMENTS = convertedSegments.ToArray();
        }


        /// <summary>
        /// Tests, if the memory segment should be downloaded in write at runtime, when set to write at data update
        /// or to write when bound, when memory segment type is set to calibration variable. In these cases the memory segment type prg is
        /// replaced by offline data, because this is the only memory segment type used by LERT to evaluate the required
        /// data replacements during download.
        /// </summary>
        private void AdaptMemorySegmentTypeForDownload(MEMORY_SEGMENT ohiSegment, IMemorySegment xctSegment)
        {
            Action<string, prgType> replace =
                (text, type) =>
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment."+ text + "Replaced", LoggingLevel.MsgOutWin, xctSegment.Name);
                    ohiSegment.PRG_TYPE = type;
                };

            // Both runtime write types are sent as offline data, and CalibrationVarFlash is also
            // mapped to OFFLINE_DATA. CalibrationVar keeps its own PRG type. Every replacement is
            // logged under a resource key built from the text argument, for example
            // "Text.MemorySegment.OfflineDataReplaced".
            if ((xctSegment.Type == MemorySegmentType.WriteAtDataUpdate) ||
                (xctSegment.Type == MemorySegmentType.WriteWhenBound))
            {
                replace("OfflineData", prgType.OFFLINE_DATA);
            }
            else if (xctSegment.Type == MemorySegmentType.CalibrationVar)
            {
                replace("CalibrationVar", prgType.CALIBRATION_VAR);
            }
            else if(xctSegment.Type == MemorySegmentType.CalibrationVarFlash)
            {
                replace("CalibrationVarFlash", prgType.OFFLINE_DATA);
            }
        }

        private void ExtractEmuRanges(ETK_XETK_DATA pOhi, List<IMemorySegment> emuRamSegments)
        {
            // Ranges are written only for the ETKplus LERT and only when at least one segment is
            // given. Otherwise any existing calibration settings on pOhi are left untouched.
            if ((m_pProjectData.CalibrationHandles.LertVersion == LertVersions.ETKplus) && (emuRamSegments.Count > 0))
            {
                if (pOhi.RECONFIGURABLE_CALIBRATION_METHOD == null)
                {
                    pOhi.RECONFIGURABLE_CALIBRATION_METHOD = new ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHOD();
                }

                if (pOhi.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS == null)
                {
                    pOhi.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS = new ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGS();
                }

                // The count and the array length are kept equal. Each range takes the segment's
                // virtual start and its size.
                pOhi.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS.RANGES_COUNT = (ulong)emuRamSegments.Count;
                pOhi.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS.RANGES = new ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGSRANGE[emuRamSegments.Count];
                for (int segmentIdx = 0; segmentIdx < emuRamSegments.Count; segmentIdx++)
                {
                    IMemorySegment memorySegment = emuRamSegments[segmentIdx];

                    pOhi.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS.RANGES[segmentIdx] = new ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGSRANGE();
                    pOhi.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS.RANGES[segmentIdx].START_ADDRESS = memorySegment.Virtual;
                    pOhi.RECONFIGURABLE_CALIBRATION_METHOD.CALIBRATION_SETTINGS.RANGES[segmentIdx].SIZE = memorySegment.Size;
                }
            }
        }

        /// <summary>
        /// With useForDownload, reserved segments are left out of the count and logged. Without it,
        /// every segment counts.
        /// </summary>
        private int GetNumberOfRelevantMemorySegments(bool useForDownload, List<IMemorySegment> segments)
        {
            int segmentsCount = segments.Count;
            if (useForDownload)
            {
                segmentsCount = 0;
                foreach (IMemorySegment memorySegment in segments)
                {
                    if (memorySegment.IsReserved == false)
                    {
                        segmentsCount++;
                    }
                    else
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.ReservedIgnored", LoggingLevel.MsgOutWin, memorySegment.Name);
                    }
                }
            }
            return segmentsCount;
        }

#pragma warning disable 1570
        /// <summary>
        /// Extracts the data specifically for a single OHI emulation device.
        /// </summary>
        /// <param name="pOhi">The OHI data object.</param>
        /// <param name="index">The index of the OHI emulation device.</param>
        /// <param name="deviceId">The id of the OHI emulation device.</param>
        /// <see cref="IMemorySegments.ExtractSpecificData(ETK_XETK_DATA,System.Int32,System.Int32)"/>
#pragma warning restore 1570
        public void ExtractSpecificData(ETK_XETK_DATA pOhi, int index, int deviceId)
        {
            // Segments are matched to the already exported OHI segments by virtual address, so
            // ExtractCommonData must have run first. Segments that have no exported match get
            // nothing for this device.
            foreach (IMemorySegment xctSpecific in m_lstMemorySegments)
            {
                MEMORY_SEGMENT ohiSegment = FindOHIMemorySegment(pOhi, xctSpecific);
                if (ohiSegment != null)
                {
                    ExtractMemorySegmentAccess(index, deviceId, ohiSegment, xctSpecific);
                    ExtractMemorySegmentSoftwareRevision(ohiSegment, xctSpecific);
                    ExtractTraceWindowsFromMemorySegment(pOhi, index, deviceId, ohiSegment, xctSpecific);
                }
            }

            // This runs after the loop, so only the slots that the loop left null at this device
            // index become ACCESS_IGNORE.
            SetUnusedProjectSegmentsToAccessIgnore(pOhi, index, deviceId);
        }

        private MEMORY_SEGMENT FindOHIMemorySegment(ETK_XETK_DATA pOhi, IMemorySegment xctSpecific)
        {
            // The first OHI segment whose ADDRESS equals the virtual address wins. This throws if
            // MEMORY_SEGMENTS is null.
            foreach (MEMORY_SEGMENT ohiSegment in pOhi.MEMORY_SEGMENTS)
            {
                if (xctSpecific.Virtual == ohiSegment.ADDRESS)
                {
                    return ohiSegment;
                }
            }
            return null;
        }

        private void ExtractMemorySegmentAccess(int index, int deviceId, MEMORY_SEGMENT ohiSegment, IMemorySegment xctSpecific)
        {
            // memory segment access
            ETK_XETK_ACCESS ohiAccess = new ETK_XETK_ACCESS();
            ohiAccess.EMULATION_TYPE = Access2Ohi(xctSpecific.Access);
            ohiAccess.PHYSICAL_ADDRESSSpecified = false;
            // Every access entry refers to exactly one device.
            ohiAccess.ETK_XETK_REF = new ulong[1];
            ohiAccess.ETK_XETK_REF[0] = (ulong)deviceId;
            // A physical address is exported only for read-only (emulated) access with a nonzero
            // physical address. In all other cases PHYSICAL_ADDRESSSpecified stays false.
            if ((xctSpecific.Access == MemorySegmentAccess.Read) && (xctSpecific.Physical != 0))
            {
                ohiAccess.PHYSICAL_ADDRESSSpecified = true;
                ohiAccess.PHYSICAL_ADDRESS = xctSpecific.Physical;
            }
            // One access entry is appended per call, so the position of an entry follows the order
            // in which devices are extracted.
            ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS = FunctionLibrary.ArrayFunctions.AppendElement<ETK_XETK_ACCESS>(ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS, ohiAccess);
        }

        private void ExtractMemorySegmentSoftwareRevision(MEMORY_SEGMENT ohiSegment, IMemorySegment xctSpecific)
        {
            if (xctSpecific.SoftwareRevision == null)
            {
                // no software revision specified
                return;
            }
            IF_DATA_ETK_XETKSOFTWARE_REVISION softwareRevision = new IF_DATA_ETK_XETKSOFTWARE_REVISION();
            softwareRevision.Address = xctSpecific.SoftwareRevision.Address;
            softwareRevision.Pattern = xctSpecific.SoftwareRevision.Pattern;
            ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION = softwareRevision;
        }

        private void ExtractTraceWindowsFromMemorySegment(ETK_XETK_DATA pOhi, int index, int deviceId, MEMORY_SEGMENT ohiSegment, IMemorySegment xctSegment)
        {
            // TraceWindows
            int trConfigCount = m_pConfigData.TraceWindows.Count;
            int trSegmentCount = xctSegment.TraceWindows.Count;
            // The windows already exported by earlier devices are gathered first, so that an
            // identical window is shared rather than duplicated.
            ArrayList preExistingSegments = new ArrayList();
            if ((ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW != null))
            {
                preExistingSegments.AddRange(ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW);
            }

            if ((trConfigCount > 0) && (trSegmentCount > 0))
            {
                if (ohiSegment.IF_DATA_ETK_XETK == null)
                {
                    ohiSegment.IF_DATA_ETK_XETK = new IF_DATA_ETK_XETK();
                    ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW = new TRACE_WINDOW[trSegmentCount];
                }

                for (int wndIdx = 0; wndIdx < trSegmentCount; wndIdx++)
                {
                    ITraceWindow xctWindow = xctSegment.TraceWindows[wndIdx];
                    TRACE_WINDOW ohiWindow = new TRACE_WINDOW();
                    xctWindow.ExtractData(ohiWindow);
                    ohiWindow.ETK_XETK_REF = new ulong[1];
                    ohiWindow.ETK_XETK_REF[0] = (ulong)deviceId;

                    // A window counts as identical when its start, its size and all of its
                    // parameter/value pairs match in the same order.
                    TRACE_WINDOW existingTraceWindow = FindMatchingTraceWindow(preExistingSegments, ohiWindow);

                    if (existingTraceWindow == null)
                    {
                        //no matching trace window present
                        //just add that window
                        preExistingSegments.Add(ohiWindow);
                        // The array is rebuilt after each addition so that it always mirrors the
                        // gathered list.
                        ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW = (TRACE_WINDOW[])preExistingSegments.ToArray(typeof(TRACE_WINDOW));
                    }
                    else
                    {
                        //matching trace window present --> extend it's ETK XETK array
                        ArrayList refArray = new ArrayList();
                        refArray.AddRange(existingTraceWindow.ETK_XETK_REF);
                        refArray.Add(((ulong)deviceId));
                        // A shared window collects one ETK_XETK_REF entry per device. For example,
                        // devices 1 and 2 give the refs [1, 2].
                        existingTraceWindow.ETK_XETK_REF = (ulong[])refArray.ToArray(typeof(ulong));
                    }
                }
            }
        }

        private TRACE_WINDOW FindMatchingTraceWindow(ArrayList traceWindows, TRACE_WINDOW ohiWindow)
        {
            foreach (TRACE_WINDOW w in traceWindows)
            {
                if ((w.StartAddress == ohiWindow.StartAddress)
                        && (w.Size == ohiWindow.Size)
                        && (w.XETK_CONFIG_PAIRS.Length == ohiWindow.XETK_CONFIG_PAIRS.Length))
                {
                    bool allEquals = true;
                    //trace window settings exist
                    for (int i = 0; i < w.XETK_CONFIG_PAIRS.Length; i++)
                    {
                        TRACE_WINDOWCONFIG w1 = w.XETK_CONFIG_PAIRS[i];
                        TRACE_WINDOWCONFIG w2 = ohiWindow.XETK_CONFIG_PAIRS[i];

                        //nicht vom gleichen Typ
                        if ((w1.PARAMETER != w2.PARAMETER) || (w1.VALUE != w2.VALUE))
                        {
                            allEquals = false;
                            break;
                        }
                    }
                    if (allEquals == true)
                    {
                        //found matching window
                        return w;
                    }
                }
            }
            return null;
        }

        private void SetUnusedProjectSegmentsToAccessIgnore(ETK_XETK_DATA pOhi, int index, int deviceId)
        {
            foreach (MEMORY_SEGMENT pSeg in pOhi.MEMORY_SEGMENTS)
            {
                // The array is indexed by the device index, so every exported segment must already
                // hold an access array long enough for that index.
                if (pSeg.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[index] == null)
                {
                    pSeg.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[index] = new ETK_XETK_ACCESS();

                    ETK_XETK_ACCESS access = pSeg.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[index];

                    access.EMULATION_TYPE = xetkAccessType.ACCESS_IGNORE;

                    access.ETK_XETK_REF = new ulong[1];
                    access.ETK_XETK_REF[0] = (ulong)deviceId;
                }
            }
        }
        /// <summary>
        /// Populates the collection with data to be read from an ETK_XETK_DATA object.
        /// </summary>
        /// <param name="pOhi">The basis ETK_XETK_DATA object.</param>
        /// <param name="deviceId">Identification number of the relevant emulation device in the electronics configuration.</param>
        public void Populate(IProjectData projectData, ETK_XETK_DATA pOhi, ulong deviceId, bool overwriteProjectData)
        {
            // Any previous content is discarded. The segments are rebuilt from pOhi and then
            // sorted with MemorySegmentComparer, so their final order does not follow the OHI
            // order.
            m_lstMemorySegments.Clear();

            if ((pOhi.MEMORY_SEGMENTS != null) && (pOhi.MEMORY_SEGMENTS.Length > 0))
            {
                int segmentCount = pOhi.MEMORY_SEGMENTS.Length;

                for (int i = 0; i < segmentCount; i++)
                {
                    MEMORY_SEGMENT ohiSegment = pOhi.MEMORY_SEGMENTS[i];

                    // create memory segment with commonSegment
                    MemorySegment specificSegment = CreateMemorySegment(projectData, ohiSegment, overwriteProjectData);

                    // handle memory access
                    HandleAccess(specificSegment, ohiSegment, deviceId);

                    // handle software revision
                    HandleSoftwareRevision(specificSegment, ohiSegment);

                    //handle write / read at data update
                    HandleWriteAtDataUpdate(specificSegment, ohiSegment);

                }
            }
            m_lstMemorySegments.Sort(new MemorySegmentComparer());
        }

        private void HandleSoftwareRevision(MemorySegment specificSegment, MEMORY_SEGMENT ohiSegment)
        {
            if ((ohiSegment.IF_DATA_ETK_XETK != null) && (ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION != null))
            {
                // The address is turned into a string here and parsed again by the segment.
                specificSegment.ApplySoftwareRevisionAddress(ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION.Address.ToString());
                specificSegment.ApplySoftwareRevisionPattern(ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION.Pattern);
            }
        }

        /// <summary>
        /// Creates a <see cref="MemorySegment"/> object and adds it to the collection.
        /// </summary>
        /// <param name="projectData">The project data.</param>
        /// <param name="ohiSegment">The OHI data basis of the memory segment.</param>
        /// <param name="overwriteProjectData">Flag signaling that the common project data should be overwritten.</param>
        /// <returns>The created memory segment.</returns>
        public MemorySegment CreateMemorySegment(IProjectData projectData, MEMORY_SEGMENT ohiSegment, bool overwriteProjectData)
        {
            IMemorySegment commonSegment = null;
            MemorySegment specificSegment = null;

            // The common segment is shared at project level. With overwriteProjectData the project
            // is allowed to replace its data with this OHI segment.
            commonSegment = projectData.GetCorrespondingMemorySegment(ohiSegment, overwriteProjectData);

            specificSegment = new MemorySegment(this);
            specificSegment.CommonSegment = commonSegment;

            // Add sets the owner, marks the collection modified and subscribes to changes, so the
            // returned segment is already part of the collection.
            Add(specificSegment);

            return specificSegment;
        }

        /// <summary>
        /// Handle the access data from the OHI data basis.
        /// </summary>
        /// <param name="specificSegment">The memory segment to fill with the access data.</param>
        /// <param name="ohiSegment">The OHI data basis.</param>
        /// <param name="deviceId">Identification number of the relevant emulation device in the electronics configuration.</param>
        private void HandleAccess(MemorySegment specificSegment, MEMORY_SEGMENT ohiSegment, ulong deviceId)
        {
            // The default is Ignore, with Physical equal to Virtual. This default stays when the
            // OHI segment has no access entry for this device.
            specificSegment.AccessInternal = Ohi2Access(xetkAccessType.ACCESS_IGNORE);
            specificSegment.Physical = specificSegment.Virtual;

            if (ohiSegment.IF_DATA_ETK_XETK != null)
            {
                ETK_XETK_ACCESS access = GetAccessData(ohiSegment, deviceId);
                if (access != null)
                {
                    specificSegment.AccessInternal = Ohi2Access(access.EMULATION_TYPE);
                    // This must follow the access assignment, because HandleSerialAccessAddress
                    // reads the access value it sets.
                    HandleSerialAccessAddress(access, specificSegment);
                }
            }
        }

        /// <summary>
        /// Handles, if the memory segment is written at a data update
        /// or read at a data update
        /// </summary>
        /// <param name="specificSegment">The memory segment to fill with the access data.</param>
        /// <param name="ohiSegment">The OHI data basis.</param>
        private void HandleWriteAtDataUpdate(MemorySegment specificSegment, MEMORY_SEGMENT ohiSegment)
        {
            // Only DATA segments with an explicitly specified flag change their type. Any other
            // value leaves the type as it is.
            if (ohiSegment.PRG_TYPE == prgType.DATA)
            {
                if (ohiSegment.IF_DATA_ETK_XETK != null)
                {
                    if (ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATESpecified)
                    {
                        switch (ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATE)
                        {
                            case IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.WRITE_AT_DATA_UPDATE_Undefined:
                                specificSegment.Type = MemorySegmentType.NoAccessAtRuntime;
                                break;
                            case IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.WRITE_AT_DATA_UPDATE_true:
                                specificSegment.Type = MemorySegmentType.WriteAtRuntime;
                                break;
                            case IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.WRITE_AT_DATA_UPDATE_2:
                                specificSegment.Type = MemorySegmentType.ReadAtRuntime;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the access specific parameters for the given emulationDevice, if any.
        /// </summary>
        private ETK_XETK_ACCESS GetAccessData(MEMORY_SEGMENT ohiSegment, ulong deviceId)
        {
            if ((ohiSegment.IF_DATA_ETK_XETK == null) || (ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS == null)
                || (ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS.Length == 0))
            {
                //no access for special id given
                return null;
            }

            foreach (ETK_XETK_ACCESS access in ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS)
            {
                // An entry without device references applies to every device and is returned at
                // once, even if a later entry names deviceId directly.
                if ((access.ETK_XETK_REF == null) || (access.ETK_XETK_REF.Length == 0))
                {
                    //generic for all
                    return access;
                }
                foreach (ulong id in access.ETK_XETK_REF)
                {
                    if (id == deviceId)
                    {
                        return access;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Handles the serial access address.
        /// </summary>
        /// <param name="access">The access.</param>
        /// <param name="xctSegment">The xct segment.</param>
        private void HandleSerialAccessAddress(ETK_XETK_ACCESS access, MemorySegment xctSegment)
        {
            // The physical address is taken over only for read access with a specified address.
            // Otherwise Physical stays equal to Virtual, as set in HandleAccess.
            if ((xctSegment.Access != MemorySegmentAccess.Read) ||
                    (!access.PHYSICAL_ADDRESSSpecified))
            {
                // address mapping is supported
                return;
            }
            xctSegment.Physical = access.PHYSICAL_ADDRESS;
        }

        /// <summary>
        /// Adds the given memory segment to the collection.
        /// </summary>
        /// <param name="seg">The memory segment to add.</param>
        public void Add(IMemorySegment seg)
        {
            seg.Owner = this;
            m_lstMemorySegments.Add(seg);
            _modificationController.Modified = true;
            // The event is wired for every Add call, so adding the same segment twice raises its
            // changes twice.
            seg.MemorySegmentModified += OnMemorySegmentModified;
        }

        private void OnMemorySegmentModified(IMemorySegment segment, MemoryProperty changedProperty)
        {
            if (MemorySegmentModified != null)
            {
                MemorySegmentModified(segment, changedProperty);
            }
        }

        public IMemorySegment AddCommonMemorySegment(IMemorySegment commonSegment)
        {
            IMemorySegment memorySegment = new MemorySegment(this);
            memorySegment.CommonSegment = commonSegment;
            Add(memorySegment);
            return memorySegment;
        }

        /// <summary>
        /// Inserts the given memory segment to the collection.
        /// </summary>
        /// <param name="pos">The position where the memory segment should be included.</param>
        /// <param name="seg">The segment to be included.</param>
        public void Insert(int pos, IMemorySegment seg)
        {
            // Unlike Add, Insert and Edit do not set the owner, do not subscribe to the modified
            // event and do not mark the collection modified.
            m_lstMemorySegments.Insert(pos, seg);
        }

        /// <summary>
        /// Exchanges a memory segment of the collection against a given memory segment.
        /// </summary>
        /// <param name="pos">The position of the memory segment which should be exchanged.</param>
        /// <param name="seg">The memory segment with commonly used data.</param>
        public void Edit(int pos, IMemorySegment seg)
        {
            m_lstMemorySegments[pos] = seg;
        }

        /// <summary>
        /// Performs a plausibility check of a particular memory segment.
        /// </summary>
        /// <param name="segment">The memory segment to be checked.</param>
        /// <returns>True if the state of the given memory segment should be Ok, false if the memory segment is not plausible.</returns>
        public bool PlausibilityCheck(IMemorySegment segment)
        {
            // While a PlausibilityCheckSuppressor is active, or when no layout calculator is set,
            // every segment is reported as plausible.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return true;
            }

            // only do the check if a memory layout calculator is present
            if (memLayoutCalculator == null)
            {
                return true;
            }

            bool bValid = true;

            if (segment.SoftwareRevision != null)
            {
                bValid = segment.SoftwareRevision.PlausibilityCheck();
            }

            // The layout check runs even when the software revision check failed.
            return memLayoutCalculator.CheckMemorySegment(segment) && bValid;
        }

        /// <summary>
        /// Performs an overall plausibility check of all memory segments in the collection.
        /// </summary>
        /// <returns>True if the state of all memory segmnets should be Ok, false otherwise.</returns>
        public bool PlausibilityCheck()
        {
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return true;
            }

            bool result = PlausibilityCheckInternal();

            // Listeners are notified even when the check fails. They are not notified while checks
            // are suppressed.
            if (AfterPlausibilityChecked != null)
            {
                AfterPlausibilityChecked();
            }

            return result;
        }

        public bool PlausibilityCheckInternal()
        {
            // reset to Ok
            foreach (IMemorySegment segment in m_lstMemorySegments)
            {
                // Access, Layout and Software states are kept. Every other state, including an
                // earlier Overlap, is reset to Ok before the check runs again.
                if ((segment.Status == MemorySegmentStatus.Access) ||
                    (segment.Status == MemorySegmentStatus.Layout) ||
                    (segment.Status == MemorySegmentStatus.Software))
                {
                    //do not change
                    continue;
                }

                segment.Status = MemorySegmentStatus.Ok;
                if (segment.OverlayRegion != null)
                {
                    if (memLayoutCalculator != null)
                    {
                        memLayoutCalculator.AssignOverlayRegion(segment);
                    }

                    segment.OverlayRegion.Status = MemorySegmentStatus.Ok;
                }
            }

            bool ok = true;

            foreach (IMemorySegment segment in MemorySegment)
            {
                MemorySegmentStatus status = segment.GetStatus();
                // An early return happens here before overlappings are updated and before the
                // pairwise check, so one non-Ok segment stops the whole overlap detection.
                if (status != MemorySegmentStatus.Ok)
                {
                    return(false);
                }
            }

            if (memLayoutCalculator != null)
            {
                memLayoutCalculator.UpdateOverlappings();
            }

            // Every pair is compared once. A relative order of 0 means the two ranges overlap, and
            // both segments are then marked. For n segments this takes n·(n-1)/2 comparisons.
            for(int i = 0; i < this.MemorySegment.Count; i++)
            {                

                IMemorySegment segment1 = this.MemorySegment[i];
                if (segment1.Status != MemorySegmentStatus.Overlap)
                {
                    // Layout calculator might want to retrieve the active mcu, which might only be
                    // possible after evaluating this method which only the designer allows to do
                    PlausibilityCheck(segment1);
                }

                for(int j = i +  1; j < this.MemorySegment.Count; j++)
                {
                    IMemorySegment segment2 = this.MemorySegment[j];

                    if (segment1.GetRelativeOrder(segment2) == 0)
                    {
                        segment1.Status = MemorySegmentStatus.Overlap;
                        segment2.Status = MemorySegmentStatus.Overlap;
                        ok = false;
                    }
                }
            }
            return ok;
        }

        public void ResetSegmentStates(IMemorySegment inconsistentSegment)
        {
            // Every other segment is marked, whatever its current state. The next plausibility
            // check resets these marks to Ok.
            foreach (IMemorySegment segment in m_lstMemorySegments)
            {
                if (segment != inconsistentSegment)
                {
                    //calling this method means that some other segment inconsistent, otherwise this one
                    //would get an overlap status anyway during the plausicheck
                    segment.Status = MemorySegmentStatus.InconsistentFromOtherSegment;
                }
            }
        }

        /// <summary>
        /// Creates a physical address for a given virtual. This might be a simple memory mapping and that's OK!
        /// </summary>
        /// <param name="startAddress">startAddress which might get mapped</param>
        /// <returns>mappedaddress</returns>
        public ulong CreateMappedAddress(ulong startAddress)
        {
            // The first segment whose mapping changes the address decides the result. If no
            // segment maps the address, it is returned unchanged.
            foreach (IMemorySegment segment in this.MemorySegment)
            {
                ulong logicalAddress = segment.CalculatePhysicalOffset(startAddress);
                if (logicalAddress != startAddress)
                {
                    return logicalAddress;
                }
            }

            return startAddress;
        }

        /// <summary>
        /// Determines whether this instance has typed memory segment at least once.
        /// </summary>
        /// <param name="type">Memory Segment Type</param>
        /// <returns>
        ///   <c>true</c> if this instance has typed memory segment otherwise, <c>false</c>.
        /// </returns>
        public bool HasTypedMemorySegment(MemorySegmentType type)
        {
            foreach (IMemorySegment segment in m_lstMemorySegments)
            {
                if (segment.Type == type)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// sorts the segements by address space regions
        /// </summary>
        public void Sort()
        {
            m_lstMemorySegments.Sort(new MemorySegmentComparer());            
        }

        /// <summary>
        /// Loads a default memory layout.
        /// </summary>
        public void LoadDefaultMemoryLayout()
        {
            // This throws when no layout calculator is set.
            if (memLayoutCalculator.ActiveMcu == null)
            {
                //no needed to apply a default layout if none is available
                return;
            }

            // The project data is refreshed from the configuration's project. This requires a
            // configuration-based instance whose Configuration implements IProjectAssignment.
            m_pProjectData = ((IProjectAssignment)m_pConfigData.Configuration).Project.ProjectData;

            IMcuMemoryConfig mcuMemConfig = memLayoutCalculator.ActiveMcu.McuMemoryConfig;
            if ((mcuMemConfig.DefaultMemoryLayout != null)&& (mcuMemConfig.DefaultMemoryLayout.MemorySegments != null)
                && (mcuMemConfig.DefaultMemoryLayout.MemorySegments.Length != 0))
            {

                // Plausibility checks are suppressed while the segments are replaced, so that
                // intermediate states are not checked. The check runs once for all configurations
                // after the using block.
                using (new PlausibilityCheckSuppressor())
                {
                    List<IMemorySegment> cfgSegments = new List<IMemorySegment>();

                    // A copy is iterated because removing segments from the project can change
                    // m_lstMemorySegments.
                    cfgSegments.AddRange(m_lstMemorySegments);

                    //new configuration, the memory segment list in the config is empty
                    //to force the project to take the segments of the mcu default layout, remove
                    //all memory segments from the database
                    foreach (IMemorySegment segment in cfgSegments)
                    {
                        m_pProjectData.Project.RemoveMemorySegment(segment.CommonSegment);
                    }

                    foreach (MEMORY_SEGMENT defaultMs in memLayoutCalculator.ActiveMcu.McuMemoryConfig.DefaultMemoryLayout.MemorySegments)
                    {
                        IMemorySegment assignedSegment = m_pProjectData.GetCorrespondingMemorySegment(defaultMs, true);

                        //mark all default memory segments as part of the project though they are not relevant for emulation
                        m_pProjectData.Project.CompletelyLinkMemorySegment(assignedSegment);

                        //apply common memory layout access to all configurations
                        foreach (IConfiguration cfg in m_pProjectData.Project.Configurations)
                        {
                            // The access of each default segment is taken from its first access
                            // entry and applied to every configuration, so each default segment
                            // needs at least one entry.
                            cfg.ConfigData.MemorySegments.ApplyMemorySegmentAccess(assignedSegment, OhiXctDataConverter.Ohi2XctMemorySegmentAccess(defaultMs.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE));
                        }
                    }
                }
            }

            //make segments plausible
            foreach (IConfiguration cfg in m_pProjectData.Project.Configurations)
            {
                cfg.ConfigData.MemorySegments.PlausibilityCheck();
                // Every configuration is marked as modified, even when no default layout was
                // applied.
                cfg.ModificationController.Modified = true;    // mark the configuration to be saved
            }
        }

        private List<MemorySegment> GetSortedList()
        {
            List<MemorySegment> sortedSegments = new List<MemorySegment>();

            foreach (IMemorySegment segment in m_lstMemorySegments)
            {
                MemorySegment memSeg = segment as MemorySegment;
                if (memSeg != null)
                {
                    bool added = false;
                    for (int i=0; i < sortedSegments.Count; ++i)
                    {
                        MemorySegment curSeg = sortedSegments[i];
                        // This is an insertion sort by virtual address. Segments with equal
                        // addresses keep their list order, and segments that are not MemorySegment
                        // instances are dropped.
                        if (memSeg.Virtual < curSeg.Virtual)
                        {
                            sortedSegments.Insert(i, memSeg);
                            added = true;
                            break;
                        }
                    }

                    if (!added)
                    {
                        sortedSegments.Add(memSeg);
                    }
                }
            }

            return sortedSegments;
        }

        public IMemorySegment FindContainingSegment(ulong address, ulong size, bool usePhysicalAddress)
        {
            foreach (IMemorySegment segment in m_lstMemorySegments)
            {
                if(segment.CoversRange(address, size, usePhysicalAddress))
                {
                    return segment;
                }
            }

            return null;
        }

        public IMemorySegment FindContainingSegment(ulong address, ulong size)
        {
            return FindContainingSegment(address, size, false);
        }

        

        /// <summary>
        /// Finds the segment with the specific name.
        /// </summary>
        /// <param name="name">The name.</param>
        public IMemorySegment FindSegmentByName(string name)
        {
            foreach (IMemorySegment seg in MemorySegment)
            {
                if (string.Compare(name, seg.Name, true) == 0)
                {
                    return seg;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a memory segment overlapping a given memory address range.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="size">The size.</param>
        public IMemorySegment FindOverlappingSegment(ulong address, ulong size)
        {
            foreach (IMemorySegment segment in m_lstMemorySegments)
            {
                if ((segment.Access != MemorySegmentAccess.Ignore) && (
                    RangeOperations.Overlap(address, address + size - 1, segment.Virtual, segment.Virtual + segment.Size - 1)))
                {
                    return segment;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks if a given memory address range is completely covered by memory segments used for emulation.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="size">The size.</param>
        /// <param name="type">The type of memory.</param>
        /// <returns>
        ///     <c>true</c> if all the memory range is covered by memory segments.
        ///     <c>false otherwise</c>
        /// </returns>
        public bool CheckValidMemoryUsage(ulong address, ulong size, MemorySegmentType type)
        {
            List<IAddressRange> missingAddresses;

            //build up a list of all emulation memory regions
            List<IAddressRange> emuRegions = new List<IAddressRange>();
            foreach (IMemorySegment segment in m_lstMemorySegments)
            {
                // Only segments of the requested type that are not ignored count as emulation
                // memory.
                if ((segment.Access != MemorySegmentAccess.Ignore) && (segment.Type == type))
                {
                    emuRegions.Add(new AddressRange(segment.Virtual, segment.Virtual + segment.Size - 1));
                }
            }

            //build up a list of all locational memory regions
            List<IAddressRange> locRegions = new List<IAddressRange>();
            locRegions.Add(new AddressRange(address, address + size - 1));


            return AddressRange.RangeSetCompletelyCovered(emuRegions, locRegions, out missingAddresses);
        }

        public IMemorySegment GetMatchingSegment(ICalibrationHandle handle)
        {
            foreach (IMemorySegment segment in this.MemorySegment)
            {
                if ((segment.Type == MemorySegmentType.Undefined) || (segment.Type == MemorySegmentType.Calibration))
                {
                    // This is the intersection of the segment range and the handle range. Because
                    // the test is inclusive (min <= max), an overlap of a single byte is a match.
                    // For example, a handle at 0x10FF with size 1 against a segment ending at
                    // 0x10FF matches.
                    ulong minAddress = (segment.Virtual > handle.EmulatedAddress) ? segment.Virtual : handle.EmulatedAddress;
                    ulong maxAddress = (segment.End < (handle.EmulatedAddress + handle.Size - 1)) ? segment.End : (handle.EmulatedAddress + handle.Size - 1);
                    if (minAddress <= maxAddress)
                    {
                        //found a matching segment
                        return segment;
                    }
                }
            }
            return null;
        }

        public IMemorySegment GetCorrespondingMemorySegment(IMemorySegment commonSegment)
        {
            foreach (IMemorySegment segment in m_lstMemorySegments)
            {
                if (segment.CommonSegment == commonSegment)
                {
                    return segment;
                }
            }

            return null;
        }

        public void RemoveCorrespondingMemorySegment(IMemorySegment commonSegment)
        {
            IMemorySegment correspondingSegment = null;

            foreach (IMemorySegment segment in m_lstMemorySegments)
            {
                if (segment.CommonSegment == commonSegment)
                {
                    correspondingSegment = segment;
                    break;
                }
            }

            // Only the first match is removed. Unlike Add, this does not mark the collection
            // modified or unsubscribe from the segment's events.
            if (correspondingSegment != null)
            {
                m_lstMemorySegments.Remove(correspondingSegment);
            }
        }

        public void SetMemoryConfigIdentifier(string value)
        {
                if (memLayoutCalculator != null)
                {
                    memLayoutCalculator.SetMemoryConfigIdentifier(value);
                }
        }

        #region IMemorySegments Members


        /// <summary>
        /// Every specific segment that shares the given common segment gets the access.
        /// </summary>
        void IMemorySegments.ApplyMemorySegmentAccess(IMemorySegment commonSegment, MemorySegmentAccess access)
        {
            foreach (IMemorySegment specificSegment in m_lstMemorySegments)
            {
                if (specificSegment.CommonSegment == commonSegment)
                {
                    specificSegment.Access = access;
                }
            }
        }

        #endregion
    }
}
