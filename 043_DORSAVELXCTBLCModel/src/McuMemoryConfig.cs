/*
 * Builds an MCU's memory and calibration-overlay model from XML and answers address lookups
 * against it. Two loaders feed the same fields: LoadXctCpuDescription reads an XctCpuDescription
 * file, and LoadCpuDescriptionFile reads a description root element. The second loader mostly
 * fills only what is still null, zero or empty, so when the XCT loader runs first its values take
 * precedence. Memory descriptors build up in one array that each loading step extends by appending
 * a new copy. Overlay segments are taken as listed, merged into contiguous blocks, or split into
 * numbered handles, and the blocks are then marked as emulation ROM in the descriptor list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class McuMemoryConfig : IMcuMemoryConfig
    {
        /// <summary>
        /// Starts as an empty array rather than null, so the append steps and FindMemoryDescriptor
        /// work before any descriptor has been loaded.
        /// </summary>
        private IMemoryDescriptor[] _memoryDescriptors = new IMemoryDescriptor[0];
        /// <summary>
        /// Per-handle overlay segments. They are set by a default layout loader or by
        /// LoadCpuDescriptionFile, which writes them only while this is still null or empty.
        /// </summary>
        private IFixedOverlaySegment[] _overlaySegmentsField;
        /// <summary>
        /// Coarse address blocks that the segments belong to. Once this is non-null,
        /// InsertHandlesAutomaticallyInOverlaySegment returns without splitting anything.
        /// </summary>
        private IFixedOverlaySegment[] _overlaySegmentBlocks;
        private IFixedOverlaySegment[] _fixedSizeNonMoveableOverlaySegmentsField;
        private IFlashRangeSpecificModelHandle[] _flashRangeSpecificHandles;
        private IHandleGroupV2 _handleGroupV2;
        private IDefaultMemoryLayout _defaultMemoryLayout;
        private TraceBufferContainer _traceBufferContainer;
        private readonly Mcu _parent;
        /// <summary>
        /// Set by a DATA_Emulation_FULLEMU element and read when a later MemoryLayout element is
        /// processed, so the order of elements in the XML decides whether the full-emulation resize
        /// runs.
        /// </summary>
        private bool _newCalibrationSupportedV2;
        /// <summary>
        /// The next three values are copied from the last HandleGroupFullEmu element loaded. They
        /// drive the resize done by OverwiteSegmentForFullEmu.
        /// </summary>
        private ulong _activeHandleSizeV2;
        private ulong _lowerHandleRangeV2;
        private ulong _upperHandleRangeV2;
        /// <summary>
        /// Created once in the constructor and never replaced; the loaders only change its members.
        /// </summary>
        private readonly McuOverlaySettings _mcuOverlaySettings;
        private IDefaultRasters _defaultRasters;
        private readonly List<IDataEmulationRegion> _dataEmulationRegions = new List<IDataEmulationRegion>();
        /// <summary>
        /// Stays Unknown until LoadDefaultOverlayLayouts reads a DefaultCalibrationMethod value.
        /// </summary>
        private LertVersions _defaultCalibrationMethod = LertVersions.Unknown;

        /// <summary>
        /// The parent Mcu is kept because the loaders call GetMaskedAddress on it to derive
        /// alternative addresses, and pass it to the layout and trace buffer objects.
        /// </summary>
        public McuMemoryConfig(Mcu parent)
        {
            _parent = parent;
            _mcuOverlaySettings = new McuOverlaySettings();
        }

        public LertVersions DefaultCalibrationMethod
        {
            get { return _defaultCalibrationMethod; }
        }

        #region IMcuMemoryConfig Members

        public IFixedOverlaySegment[] OverlaySegments
        {
            get { return _overlaySegmentsField; }
            set { _overlaySegmentsField = value; }
        }

        public IFixedOverlaySegment[] OverlaySegmentBlocks
        {
            get { return _overlaySegmentBlocks; }
        }

        public IFixedOverlaySegment[] DefaultFixedSizeNonMoveableOverlay
        {
            get { return _fixedSizeNonMoveableOverlaySegmentsField; }
            set { _fixedSizeNonMoveableOverlaySegmentsField = value; }
        }

        public IFlashRangeSpecificModelHandle[] DefaultFlashRangeSpecificHandles
        {
            get { return _flashRangeSpecificHandles; }
            set { _flashRangeSpecificHandles = value; }
        }

        public IHandleGroup HandleGroup
        {
            get { return _mcuOverlaySettings.HandleGroup; }
        }

        /// <inheritdoc/>
        public IHandleGroupV2 HandleGroupV2 { get => _handleGroupV2; }

        public IDefaultMemoryLayout DefaultMemoryLayout
        {
            get { return _defaultMemoryLayout; }
        }

        [Obsolete]
        public bool NewCalibrationSupported
        {
            get
            {
                // True when any one of the three overlay-setting flags is set.
                return _mcuOverlaySettings.ReconfigurableSizeSupported || _mcuOverlaySettings.FixedSizeNonMoveableSupported ||
                       _mcuOverlaySettings.FlashRangeSpecificSupported;
            }
        }

        [Obsolete]
        public bool NewCalibrationSupportedV2
        {
            get { return _newCalibrationSupportedV2; }
        }

        public uint MaxNumberOfEmuHandles
        {
            get { return _mcuOverlaySettings.MaxNumberOfEmuHandles; }
        }

        public IMemoryDescriptor[] MemoryDescriptors
        {
            get { return _memoryDescriptors; }
        }

        public ITraceBufferContainer TraceBuffers
        {
            get { return _traceBufferContainer; }
        }

        public IMcuOverlaySettings OverlaySettings { get { return _mcuOverlaySettings; } }
        public IDefaultRasters DefaultRasters { get { return _defaultRasters; } }
        /// <summary>
        /// Returns a new array on each call, so callers cannot add to or remove from the internal
        /// region list.
        /// </summary>
        public IDataEmulationRegion[] DataEmulationRegions { get { return _dataEmulationRegions.ToArray(); } }
        /// <summary>
        /// The null-conditional checks make a missing layout, a missing handle array or unset
        /// segments count as false, because a null length compared with 0 is false.
        /// </summary>
        public bool FixedSizeCalibrationSupported { get { return _mcuOverlaySettings.FixedSizeSupported || _defaultMemoryLayout?.CalibrationHandles?.Length > 0 || _overlaySegmentsField?.Length > 0; } }
        public bool ReconfigurableSizeCalibrationSuported { get { return _mcuOverlaySettings.ReconfigurableSizeSupported; } }

        /// <summary>
        /// Returns the first descriptor in array order that fully contains [address, address +
        /// size] and shares at least one type bit with typeMask, or null if none does. For example,
        /// a descriptor at 0x1000 with size 0x100 matches a query for 0x1080 with size 0x80,
        /// because 0x1100 &gt;= 0x1100.
        /// </summary>
        public IMemoryDescriptor FindMemoryDescriptor(uint address, uint size, MemoryDescriptorType typeMask) 
        {

            foreach (IMemoryDescriptor desc in MemoryDescriptors)
            {
                if (desc.Address <= address && desc.Address + desc.Size >= address + size)
                {
                    if ((desc.TypeMask & typeMask) != 0) // check for any set bit
                    {
                        return desc;
                    }
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Loads an XctCpuDescription file; XmlDocument.Load throws if the file cannot be read or
        /// is not well-formed XML. Each section after the memory descriptors is looked up by a
        /// fixed path and handed to its own loader.
        /// </summary>
        public void LoadXctCpuDescription(string filePath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(filePath);

            XmlNode memoryDescriptorsNode = xmlDoc.SelectSingleNode("XctCpuDescription/MemoryLayout/MemoryDescriptors");
            LoadMemoryDescriptors(memoryDescriptorsNode);
            // Must run after the descriptors are loaded and before the default layout is built, so
            // the layout also sees the merged emulation-ROM descriptors.
            CreateContinousEmulationDescriptors();

            var defaultLayout = new DefaultMemoryLayout(_parent);
            defaultLayout.LoadFromMemoryDescriptors(_memoryDescriptors);
            _defaultMemoryLayout = defaultLayout;

            XmlNode traceBuffersNode = xmlDoc.SelectSingleNode("XctCpuDescription/MemoryLayout/TraceBuffers");
            _traceBufferContainer = new TraceBufferContainer();
            _traceBufferContainer.Load(traceBuffersNode, _parent);

            // Overlay settings are loaded before the default layouts because the layout loaders
            // read values from _mcuOverlaySettings, such as the handle count and the handle group.
            XmlNode overlaySettingsNode = xmlDoc.SelectSingleNode("XctCpuDescription/OverlaySettings");
            LoadOverlaySettings(overlaySettingsNode);

            XmlNode defaultLayoutsNode = xmlDoc.SelectSingleNode("XctCpuDescription/DefaultOverlayLayouts");
            LoadDefaultOverlayLayouts(defaultLayoutsNode);

            XmlNode defaultRastersNode = xmlDoc.SelectSingleNode("XctCpuDescription/DefaultRasters");
            LoadDefaultRasters(defaultRastersNode);
        }

        private void LoadMemoryDescriptors(XmlNode memoryDescriptorsNode)
        {
            if (memoryDescriptorsNode == null)
            {
                return;
            }

            var loadedDescriptors = new List<IMemoryDescriptor>();
            foreach (XmlNode childNode in memoryDescriptorsNode.ChildNodes)
            {
                if (childNode.Name == "MemoryDescriptor")
                {
                    MemoryDescriptor desc = new MemoryDescriptor();
                    desc.Load(childNode);
                    loadedDescriptors.Add(desc);
                }
            }
            _memoryDescriptors = loadedDescriptors.ToArray();
        }

        #region Package private methods

        /// <summary>
        /// Resizes every concrete FixedOverlaySegment whose Handle lies in the inclusive range
        /// [_lowerHandleRangeV2, _upperHandleRangeV2] to the active full-emulation handle size. For
        /// example, with a range of 0..3, handles 0 to 3 are resized and handle 4 is left alone.
        /// </summary>
        internal void OverwiteSegmentForFullEmu(List<IFixedOverlaySegment> pOverlaySegmentsList)
        {
            foreach (IFixedOverlaySegment descriptor in pOverlaySegmentsList)
            {
                if ((descriptor is FixedOverlaySegment descriptorI) && (descriptorI.Handle >= _lowerHandleRangeV2) && (descriptorI.Handle <= _upperHandleRangeV2))
                {
                    // The ulong value goes through its decimal text and the library's uint
                    // converter instead of a direct cast.
                    string temp = _activeHandleSizeV2.ToString();
                    descriptorI.Size = FunctionLibrary.Converters.GetUintValue(temp);
                }
            }
        }

        #endregion

        /// <summary>
        /// Reads the children of a description root element in document order. The DATA_Emulation
        /// and MaxNumberOfEmuHandles elements affect a MemoryLayout element only when they come
        /// before it, because the MemoryLayout case reads the flags and handle count that those
        /// elements set.
        /// </summary>
        public void LoadCpuDescriptionFile(XmlElement rootNode)
        {
            _newCalibrationSupportedV2 = false;
            // Keyed by start address and shared across all MemoryLayout elements, so regions with
            // the same address in different layouts are merged into one descriptor.
            var memoryDescriptorList = new Dictionary<ulong, IMemoryDescriptor>();

            foreach (XmlNode memLayout in rootNode.ChildNodes)
            {
                switch (memLayout.Name)
                {
                    case "tns:MemoryLayout":
                    case "MemoryLayout":
                        {
                            var overlaySegmentsList = new List<IFixedOverlaySegment>();
                            FillOverlaySegmentsListFromXml(overlaySegmentsList, memLayout);
                            // The full-emulation resize is applied before any splitting, so it
                            // only affects segments read straight from the XML.
                            if (_newCalibrationSupportedV2)
                            {
                                OverwiteSegmentForFullEmu(overlaySegmentsList);
                            }
                            if (_mcuOverlaySettings.MaxNumberOfEmuHandles > 0)
                            {
                                // Passed by ref because the method replaces the list with the
                                // split handles. It does nothing if blocks already exist, for
                                // example from a DataRegion or a fixed default layout.
                                InsertHandlesAutomaticallyInOverlaySegment(ref overlaySegmentsList, _mcuOverlaySettings.MaxNumberOfEmuHandles);
                            }
                            // Segments that already came from a default layout are kept; the
                            // MemoryLayout result is used only when none exist.
                            if (_overlaySegmentsField == null || _overlaySegmentsField.Length == 0)
                            {
                                _overlaySegmentsField = overlaySegmentsList.ToArray();
                            }
                            FillMemoryDescriptorList(memoryDescriptorList, memLayout); // Does not include Overlay Segments 
                        }
                        break;

                    case "tns:DATA_Emulation_V3":
                    case "DATA_Emulation_V3":
                            _mcuOverlaySettings.ReconfigurableSizeSupported = true;
                            LoadDataEmulation(memLayout);
                            break;
                    case "tns:DATA_Emulation_FULLEMU":
                    case "DATA_Emulation_FULLEMU":
                            _newCalibrationSupportedV2 = true;
                            LoadDataEmulation(memLayout);
                            break;
                    case "tns:MaxNumberOfEmuHandles":
                    case "MaxNumberOfEmuHandles":
                            // Only the first non-zero value is used, so a count set earlier, for
                            // example through the overlay settings, is not replaced.
                            if (_mcuOverlaySettings.MaxNumberOfEmuHandles == 0)
                            {
                                _mcuOverlaySettings.MaxNumberOfEmuHandles = FunctionLibrary.Converters.GetUintValue(memLayout.InnerText);
                            }         
                            break;
                }
            }

        var descriptorList = new List<IMemoryDescriptor>();
        descriptorList.AddRange(_memoryDescriptors);
        descriptorList.AddRange(memoryDescriptorList.Values);
        // The descriptors from the memory layout are appended after those already loaded, which
        // keeps FindMemoryDescriptor's first-match order stable.
        _memoryDescriptors = descriptorList.ToArray();

        // Runs after the layout descriptors are appended, so each block can be matched against
        // them as well.
        CreateMemoryDescriptorsForEmuRanges();

            if (_defaultMemoryLayout == null)
            {
                var defaultLayout = new DefaultMemoryLayout(_parent);
                defaultLayout.Load(rootNode);
                _defaultMemoryLayout = defaultLayout;
            }
            if (_defaultRasters == null)
            {
                var nsmgr = new XmlNamespaceManager(rootNode.OwnerDocument.NameTable);
                // Maps the "tns" prefix to the document element's namespace, so XPath can find
                // XctDefaultRasters under that namespace.
                nsmgr.AddNamespace("tns", rootNode.OwnerDocument.DocumentElement.NamespaceURI);
                var defaultRastersNode = rootNode.SelectSingleNode("tns:XctDefaultRasters", nsmgr);
                if (defaultRastersNode != null)
                {
                    // The literal default-namespace declaration is removed and the fragment is
                    // reparsed as its own document, so LoadDefaultRasters gets an element tree
                    // without that namespace.
                    var readyForProceesing = defaultRastersNode.OuterXml.Replace(" xmlns=\"ETKDescriptionFile\"", "");
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(readyForProceesing);
                    LoadDefaultRasters(xmlDoc.DocumentElement);
                }
            }
        }

        /// <summary>
        /// Create memory descriptors of type continuos emulation rom.
        /// </summary>
        private void CreateContinousEmulationDescriptors()
        {
            // Only descriptors whose type list contains EmulationRom are merged.
            var inputMemoryDescriptors = new List<IMemoryDescriptor>();
            foreach (IMemoryDescriptor desc in _memoryDescriptors)
            {
                if (desc.Type.Contains(MemoryDescriptorType.EmulationRom))
                {
                    inputMemoryDescriptors.Add(desc);
                }
            }

            // Sorting by address lets contiguous descriptors be joined in one pass. For example,
            // 0x1000/0x400 followed by 0x1400/0x200 becomes a single 0x1000/0x600 range.
            var sortedList = inputMemoryDescriptors.OrderBy(d => d.Address).ToList();

            var resultMemoryDescriptors = new List<IMemoryDescriptor>();
            IMemoryDescriptor current = new MemoryDescriptor();
            foreach (IMemoryDescriptor desc in sortedList)
            {
                if (current.Address + current.Size == desc.Address)
                {
                    current.Size += desc.Size;
                    continue;
                }
                // A run is saved only when it has a size, which drops the empty starting
                // descriptor.
                if (current.Size > 0)
                {
                    resultMemoryDescriptors.Add(current);
                }

                current = new MemoryDescriptor
                {
                    Access = 0,
                    Address = desc.Address,
                    Size = desc.Size
                };
                current.Type.Add(MemoryDescriptorType.EmulationRom);
            }
            // Saves the last open run, which the loop itself never writes out.
            resultMemoryDescriptors.Add(current);

            // The merged ranges are added next to the originals, which stay in the array.
            var descriptorList = new List<IMemoryDescriptor>();
            descriptorList.AddRange(_memoryDescriptors);
            descriptorList.AddRange(resultMemoryDescriptors);
            _memoryDescriptors = descriptorList.ToArray();
        }

        /// <summary>
        /// For each block address, and for its alternative address unless that is 0xFFFFFFFF, marks
        /// a covering EmulationRom descriptor again or creates a new one sized to the block. New
        /// descriptors are appended to _memoryDescriptors.
        /// </summary>
        private void CreateMemoryDescriptorsForEmuRanges()
        {
            var memoryDescriptorList = new Dictionary<ulong, IMemoryDescriptor>();

            if (_overlaySegmentBlocks != null)
            {
                foreach (IFixedOverlaySegment desc in _overlaySegmentBlocks)
                {
                    var addresses = new List<uint>();
                    addresses.Add((uint)desc.Address);
                    if (desc.AlternativeAddress != 0xFFFFFFFF)
                    {
                        addresses.Add((uint)desc.AlternativeAddress);
                    }
                    foreach (uint address in addresses)
                    {
                        // FindMemoryDescriptor only searches the existing array, so a descriptor
                        // created earlier in this call at the same address is picked up from the
                        // dictionary on the next line.
                        IMemoryDescriptor memDesc = FindMemoryDescriptor(address, desc.Size, MemoryDescriptorType.EmulationRom);
                        if (memoryDescriptorList.ContainsKey(address))
                        {
                            memDesc = memoryDescriptorList[address];
                        }
                        if (memDesc != null)
                        {
                            // Type is a list, so this adds another EmulationRom entry to a
                            // descriptor that already has one.
                            memDesc.Type.Add(MemoryDescriptorType.EmulationRom);
                        }
                        else
                        {
                            memDesc = new MemoryDescriptor
                            {
                                Access = 0,
                                Address = address,
                                Size = desc.Size
                            };
                            memDesc.Type.Add(MemoryDescriptorType.EmulationRom);
                            memoryDescriptorList.Add(memDesc.Address, memDesc);
                        }
                    }
                }
            }

            var descriptorList = new List<IMemoryDescriptor>();
            descriptorList.AddRange(_memoryDescriptors);
            descriptorList.AddRange(memoryDescriptorList.Values);
            _memoryDescriptors = descriptorList.ToArray();
        }

        /// <summary>
        /// Merges segments that follow each other in the order listed, not by sorted address. Each
        /// block keeps the start and alternative address of its first segment. For example,
        /// 0x1000/0x400, 0x1400/0x400 and 0x2000/0x100 become the blocks 0x1000/0x800 and
        /// 0x2000/0x100.
        /// </summary>
        private void CombineHandlesToBlocks()
        {
            var overlaySegmentBlocksList = new List<IFixedOverlaySegment>();
            var current = new FixedOverlaySegment();
            // Expects _overlaySegmentsField to be set already; LoadFixedDefautllayoutt assigns it
            // just before calling this method.
            foreach (IFixedOverlaySegment desc in _overlaySegmentsField)
            {
                if ((current.Address + current.Size == desc.Address))
                {
                    current.Size += desc.Size;
                    continue;
                }
                if (current.Size > 0)
                {
                    overlaySegmentBlocksList.Add(current);
                }

                current = new FixedOverlaySegment();
                current.Address = desc.Address;
                current.AlternativeAddress = desc.AlternativeAddress;
                current.Size = desc.Size;
            }
            // Adds the final block that the loop leaves open.
            overlaySegmentBlocksList.Add(current);
            _overlaySegmentBlocks = overlaySegmentBlocksList.ToArray();
        }

        /// <summary>
        /// Splits each segment into handles that are numbered consecutively from 0 across all
        /// segments. It replaces the caller's list with the handles and stores the original
        /// segments as _overlaySegmentBlocks.
        /// </summary>
        private void InsertHandlesAutomaticallyInOverlaySegment(ref List<IFixedOverlaySegment> pOverlaySegmentsList, uint maxNumberOfEmuHandles)
        {
            if (_overlaySegmentBlocks != null)
            {
                return;
            }
            var splittedOverlaySegmentsList = new List<IFixedOverlaySegment>();
            var originalOverlaySegmentsList = new List<IFixedOverlaySegment>();
            uint handle = 0;
            foreach (IFixedOverlaySegment desc in pOverlaySegmentsList)
            {
                var isAlternativeAddress = true;
                // A segment whose Address equals the AlternativeAddress of a handle already
                // created is skipped, so the same memory is not split twice under both of its
                // addresses.
                foreach (IFixedOverlaySegment fixedOverlaySegment in splittedOverlaySegmentsList)
                {
                    if (desc.Address == fixedOverlaySegment.AlternativeAddress)
                    {
                        isAlternativeAddress = false;
                    }
                }

                if (isAlternativeAddress)
                {
                    // Without a handle group the bounds stay at 0 and ulong.MaxValue, so only the
                    // power-of-two alignment shapes the size.
                    ulong minHandleSize = 0, maxHandleSize = 0xFFFFFFFFFFFFFFFF; //set to big number to show if UI.HandleSize not available
                    if (HandleGroup != null)
                    {
                        minHandleSize = HandleGroup.LowerHandleSize;
                        maxHandleSize = HandleGroup.UpperHandleSize;
                    }
                    
                    var amoutOfHandles = maxNumberOfEmuHandles;
                    // The per-handle size starts as the segment size divided by the handle count
                    // and is aligned to a power of two, then clamped to the handle group bounds.
                    // Callers only get here when the count is greater than 0.
                    var splittedSize = desc.Size / amoutOfHandles;
                    splittedSize = (uint)FunctionLibrary.StaticAlgorithmHelper.AlignWith2powN(splittedSize);
                    if (splittedSize > maxHandleSize)
                    {
                        splittedSize = (uint)maxHandleSize;
                    }
                    else if (splittedSize < minHandleSize)
                    {
                        // When the size is below the lower bound, a segment that fits within the
                        // bounds becomes a single handle, and otherwise the lower bound is used
                        // and the count is recalculated. For example, a 0x6000 segment with bounds
                        // 0x1000 to 0x8000 becomes one 0x6000 handle.
                        if (desc.Size >= minHandleSize && desc.Size <= maxHandleSize)
                        {
                            splittedSize = desc.Size;
                        }
                        else
                        {
                            splittedSize = (uint)minHandleSize;
                        }
                        amoutOfHandles = desc.Size / splittedSize;
                    }

                    originalOverlaySegmentsList.Add(desc);
                    for (uint i = 0; i < amoutOfHandles; i++)
                    {
                        var fixedOverlaySegment = new FixedOverlaySegment();

                        fixedOverlaySegment.Address = desc.Address + (i * splittedSize);
                        // The masked address of the segment start is offset by the same amount as
                        // the handle. If GetMaskedAddress returns 0xFFFFFFFF, no alternative
                        // address is set.
                        var address = _parent.GetMaskedAddress(desc.Address);
                        if (address != 0xFFFFFFFF)
                        {
                            fixedOverlaySegment.AlternativeAddress = address + (i * splittedSize);
                        }
                        fixedOverlaySegment.Handle = handle;
                        fixedOverlaySegment.Name = desc.Name + " Region " + i;
                        fixedOverlaySegment.Size = splittedSize;
                        splittedOverlaySegmentsList.Add(fixedOverlaySegment);
                        handle += 1;
                    }
                }
            }
            pOverlaySegmentsList = splittedOverlaySegmentsList;
            _overlaySegmentBlocks = originalOverlaySegmentsList.ToArray();
        }
        /// <summary>
        /// Adds a segment for each MemoryRegion that IsDataRegion accepts. Each alternative address
        /// is derived from the masked original address, which overrides any
        /// OriginalAddressAlternate value read from the XML.
        /// </summary>
        private void FillOverlaySegmentsListFromXml(List<IFixedOverlaySegment> pOverlaySegmentsList, XmlNode MemLayoutNode)
        {
            foreach (XmlNode node in MemLayoutNode.ChildNodes)
            {
                if (node.Name == "tns:MemoryRegion" || node.Name == "MemoryRegion")
                {
                    if (IsDataRegion(node))
                    {
                        FixedOverlaySegment fixedOverlaySegment = CreateOverlaySegmentFromXml(node);
                        fixedOverlaySegment.AlternativeAddress = _parent.GetMaskedAddress(fixedOverlaySegment.Address);
                        pOverlaySegmentsList.Add(fixedOverlaySegment);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the InternalName among the children of the node's grandparent. For the two
        /// controllers named here, a region typed DATA is rejected. For all others, a DATA or
        /// RAM_OR_DATA type makes it a data region.
        /// </summary>
        private bool IsDataRegion(XmlNode MemLayout)
        {

            foreach (XmlNode cpuNode in MemLayout.ParentNode.ParentNode.ChildNodes)
            {
                if (cpuNode.Name == "InternalName")
                {
                    if ((cpuNode.InnerText == "uPD704012_SPC") || (cpuNode.InnerText == "RH850_C1H_SPC"))
                    {
                        foreach (XmlNode typeNode in MemLayout.ChildNodes)
                        {
                            if (typeNode.Name == "Type" || typeNode.Name == "tns:Type")
                            {
                                if (typeNode.InnerText == "DATA")
                                {
                                   return false;
                                }
                            }
                        }
                    }
                }
            }
            foreach (XmlNode node in MemLayout.ChildNodes)
            {
                if (node.Name == "Type" || node.Name == "tns:Type")
                {
                    if ((node.InnerText == "DATA") ||  (node.InnerText == "RAM_OR_DATA"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Regions with the same address are merged by appending their type entries to the first
        /// descriptor, which keeps its own size.
        /// </summary>
        private void FillMemoryDescriptorList(Dictionary<ulong, IMemoryDescriptor> memoryDescriptorList, XmlNode node)
        {
            foreach (XmlNode memoryRegionNode in node.ChildNodes)
            {
                if (memoryRegionNode.Name == "tns:MemoryRegion" || memoryRegionNode.Name == "MemoryRegion")
                {
                    IMemoryDescriptor memoryDescriptor = CreateMemoryDescriptorFromXml(memoryRegionNode);

                    if (memoryDescriptorList.ContainsKey(memoryDescriptor.Address))
                    {
                        memoryDescriptorList[memoryDescriptor.Address].Type.AddRange(memoryDescriptor.Type);
                    }
                    else
                    {
                        memoryDescriptorList.Add(memoryDescriptor.Address, memoryDescriptor);
                    }
                }
            }
        }


        /// <summary>
        /// RAM becomes RamArea, DATA becomes a calibration-data area, and anything else, including
        /// a missing Type, is treated as CODE and gets both RealEmulationRom and the
        /// calibration-data type.
        /// </summary>
        private static IMemoryDescriptor CreateMemoryDescriptorFromXml(XmlNode node)
        {
            var address = 0ul;
            var size = 0u;
            GetAddressAndSize(node, ref address, ref size);

            IMemoryDescriptor desc = new MemoryDescriptor();
            desc.Access = 0;
            desc.Address = address;
            desc.Size = size;

            MemoryType type = GetMemoryType(node);
            if (type == MemoryType.RAM)
            {
                desc.Type.Add(MemoryDescriptorType.RamArea);
            }
            else if (type == MemoryType.DATA)
            {
                desc.Type.Add(MemoryDescriptorType.AreaContainingCalDataStructure);
            }
            else
            {
                desc.Type.Add(MemoryDescriptorType.RealEmulationRom);
                desc.Type.Add(MemoryDescriptorType.AreaContainingCalDataStructure);
            }
            return desc;
        }

        /// <summary>
        /// A missing address or size leaves the caller's value at 0; if a child appears more than
        /// once, the last one is used.
        /// </summary>
        private static void GetAddressAndSize(XmlNode node, ref ulong address, ref uint size)
        {
            foreach (XmlNode subNode in node)
            {
                if (subNode.Name == "OriginalAddress" || subNode.Name == "tns:OriginalAddress")
                {
                    address = FunctionLibrary.Converters.GetUlongValue(subNode.InnerText);
                }
                else if (subNode.Name == "Size" || subNode.Name == "tns:Size")
                {
                    size = FunctionLibrary.Converters.GetUintValue(subNode.InnerText);
                }
            }
        }

        /// <summary>
        /// The first Type child with a recognised value decides the result, and RAM_OR_DATA counts
        /// as RAM. Text is trimmed before the comparison.
        /// </summary>
        private static MemoryType GetMemoryType(XmlNode MemLayout)
        {
            foreach (XmlNode subNode in MemLayout)
            {
                if (subNode.Name == "Type" || subNode.Name == "tns:Type")
                {
                    string type = subNode.InnerText.Trim();
                    if (type == "CODE")
                    {
                        return MemoryType.CODE;
                    }
                    if (type == "DATA")
                    {
                        return MemoryType.DATA;
                    }
                    if (type == "RAM")
                    {
                        return MemoryType.RAM;
                    }
                    if (type == "RAM_OR_DATA")
                    {
                        return MemoryType.RAM;
                    }
                }
            }
            return MemoryType.CODE;
        }

        /// <summary>
        /// Handles HandleGroup, DataRegion and HandleGroupFullEmu children. Each DataRegion is
        /// stored as a region and also becomes an overlay block at its original address, with a
        /// masked alternative address.
        /// </summary>
        private void LoadDataEmulation(XmlNode dataEmulationNode)
        {
            var overlaySegmentBlocksList = new List<IFixedOverlaySegment>();
            foreach (XmlNode node in dataEmulationNode)
            {
                switch (node.Name)
                {
                    case "tns:HandleGroup":
                    case "HandleGroup":
                        {
                            // Only the first HandleGroup is kept; later ones, and those seen after
                            // the settings already hold a group, are ignored.
                            if (_mcuOverlaySettings.HandleGroup == null)
                            {
                                var handleGroup = new HandleGroup();
                                handleGroup.Load(node);
                                _mcuOverlaySettings.HandleGroup = handleGroup;
                            }

                        }
                        break;
                    case "tns:DataRegion":
                    case "DataRegion":
                        {
                            DataEmulationRegion dataRegion = new DataEmulationRegion();
                            dataRegion.Load(node);
                            _dataEmulationRegions.Add(dataRegion);
                            FixedOverlaySegment block = new FixedOverlaySegment();
                            block.Address = dataRegion.OriginalAddress;
                            block.AlternativeAddress = _parent.GetMaskedAddress(block.Address);
                            block.Size = (uint)dataRegion.Size;
                            overlaySegmentBlocksList.Add(block);
                        }
                        break;
                    case "tns:HandleGroupFullEmu":
                    case "HandleGroupFullEmu":
                        {
                            var handleGroup = new HandleGroupV2();
                            handleGroup.Load(node);
                            _activeHandleSizeV2 = handleGroup.ActiveHandleSize;
                            _lowerHandleRangeV2 = handleGroup.LowerHandleRange;
                            _upperHandleRangeV2 = handleGroup.UpperHandleRange;
                            _handleGroupV2 = handleGroup;// Needed to write lert register
                        }
                        break;
                }
            }
            // Blocks from the data regions are used only when no blocks exist yet. Once set, they
            // stop the automatic handle splitting.
            if (_overlaySegmentBlocks == null && overlaySegmentBlocksList.Count > 0)
            {
                _overlaySegmentBlocks = overlaySegmentBlocksList.ToArray();
            }
        }

        private static FixedOverlaySegment CreateOverlaySegmentFromXml(XmlNode MemLayout)
        {
            FixedOverlaySegment segment = new FixedOverlaySegment();
            foreach (XmlNode subNode in MemLayout)
            {
                if (subNode.Name == "tns:Name" || subNode.Name == "Name")
                {
                    segment.Name = subNode.InnerText;
                }
                else if (subNode.Name == "tns:OriginalAddress" || subNode.Name == "OriginalAddress")
                {
                    segment.Address = FunctionLibrary.Converters.GetUlongValue(subNode.InnerText);
                }
                else if (subNode.Name == "tns:OriginalAddressAlternate" || subNode.Name == "OriginalAddressAlternate")
                {
                    segment.AlternativeAddress = FunctionLibrary.Converters.GetUlongValue(subNode.InnerText);
                }
                else if (subNode.Name == "tns:Handle" || subNode.Name == "Handle")
                {
                    // The handle number is parsed with uint.Parse, which accepts decimal text only
                    // and throws on anything else, including an empty value.
                    segment.Handle = uint.Parse(subNode.InnerXml);
                }
                else if (subNode.Name == "tns:Size" || subNode.Name == "Size")
                {
                    segment.Size = FunctionLibrary.Converters.GetUintValue(subNode.InnerText);
                }
            }
            return segment;
        }

        /// <summary>
        /// Every SupportedMethods element child is passed in turn to the same settings object.
        /// </summary>
        private void LoadOverlaySettings(XmlNode overlaySettingsNode)
        {
            if (overlaySettingsNode == null) { return; }
            foreach (XmlNode childNode in overlaySettingsNode.ChildNodes)
            {
                if ((childNode.NodeType == XmlNodeType.Element) && (childNode.Name == "SupportedMethods"))
                {
                    _mcuOverlaySettings.Load(childNode as XmlElement);
                }
            }
        }

        /// <summary>
        /// The node must contain a DefaultCalibrationMethod child whose text selects the method;
        /// text that matches no case gives Unknown. Each known layout child is then loaded in
        /// document order.
        /// </summary>
        private void LoadDefaultOverlayLayouts(XmlNode defaultLayoutsNode)
        {
            if (defaultLayoutsNode == null) 
            {
                return; 
            }
            var method = defaultLayoutsNode.SelectSingleNode("DefaultCalibrationMethod").InnerText;
            switch (method)
            {
                case "FixedSize":
                    _defaultCalibrationMethod = LertVersions.FixedSize;
                    break;
                case "ReconfigurableSize":
                    _defaultCalibrationMethod = LertVersions.ReconfigurableSize;
                    break;
                case "FixedSizeNonMoveable":
                    _defaultCalibrationMethod = LertVersions.FixedSizeMovable;
                    break;
                case "FlashRangeSpecific":
                    _defaultCalibrationMethod = LertVersions.FlashRangeSpecific;
                    break;
                case "SinglePage":
                    _defaultCalibrationMethod = LertVersions.SinglePage;
                    break;
                case "EcuBufferedCalibration":
                    _defaultCalibrationMethod = LertVersions.EcuBufferedCalibration;
                    break;

                default:
                    _defaultCalibrationMethod = LertVersions.Unknown; ;
                    break;
            }
            foreach (XmlNode childNode in defaultLayoutsNode.ChildNodes)
            {
                var name = childNode.Name;
                if (name == "DefaultFixedLayout")
                {
                    LoadFixedDefautllayoutt(childNode);
                }
                else if (name == "DefaultReconfigurableSize")
                {
                    LoadReconfigurableSizeDefaultLayout(childNode);
                }
                else if (name == "DefaultFixedNonMoveableLayout")
                {
                    LoodFixedSizeNonMovableDefaultLayout(childNode);
                }
                else if (name == "DefaultFlashRangeSpecificLayout")
                {
                    LoodFlashrangeSpecificDefaultLayout(childNode);
                }
            }
        }

        /// <summary>
        /// Replaces the overlay segments with the listed ones, fills any alternative address still
        /// at 0xFFFFFFFF from the masked address, and then merges the segments into blocks.
        /// </summary>
        private void LoadFixedDefautllayoutt(XmlNode fixedlayoutNode)
        {
            if (fixedlayoutNode == null)
            {
                return;
            }

            var loadedSegments = new List<IFixedOverlaySegment>();
            foreach (XmlNode childNode in fixedlayoutNode.ChildNodes)
            {
                if ((childNode.NodeType == XmlNodeType.Element) && (((XmlElement)childNode).Name == "OverlaySegment"))
                {
                    FixedOverlaySegment desc = new FixedOverlaySegment();
                    desc.Load((XmlElement)childNode);
                    if (desc.AlternativeAddress == 0xFFFFFFFF)
                    {
                        desc.AlternativeAddress = _parent.GetMaskedAddress(desc.Address);
                    }
                    loadedSegments.Add(desc);
                }
            }
            _overlaySegmentsField = loadedSegments.ToArray();
            CombineHandlesToBlocks();
        }

        /// <summary>
        /// Loads the reconfigurable layout segments and marks the current blocks as emulation ROM.
        /// If a handle count is set, it splits the segments before storing them as the overlay
        /// segments.
        /// </summary>
        private void LoadReconfigurableSizeDefaultLayout(XmlNode reconfigurableNode)
        {
            if (reconfigurableNode == null)
            {
                return;
            }

            var loadedSegments = new List<IFixedOverlaySegment>();
            foreach (XmlNode childNode in reconfigurableNode.ChildNodes)
            {
                if ((childNode.NodeType == XmlNodeType.Element) && (((XmlElement)childNode).Name == "OverlaySegment"))
                {
                    FixedOverlaySegment desc = new FixedOverlaySegment();
                    desc.Load((XmlElement)childNode);
                    if (desc.AlternativeAddress == 0xFFFFFFFF)
                    {
                        desc.AlternativeAddress = _parent.GetMaskedAddress(desc.Address);
                    }
                    loadedSegments.Add(desc);
                }
            }

            // Uses whatever _overlaySegmentBlocks holds at this point, such as blocks from a
            // DefaultFixedLayout element that came earlier.
            CreateMemoryDescriptorsForEmuRanges();

            if (_mcuOverlaySettings.MaxNumberOfEmuHandles > 0)
            {
                InsertHandlesAutomaticallyInOverlaySegment(ref loadedSegments, _mcuOverlaySettings.MaxNumberOfEmuHandles);
            }
            _overlaySegmentsField = loadedSegments.ToArray();
        }

        /// <summary>
        /// The segments are stored exactly as loaded, with no alternative-address fill and no
        /// merging into blocks.
        /// </summary>
        private void LoodFixedSizeNonMovableDefaultLayout(XmlNode fixedSizeNonMovableNode)
        {
            if (fixedSizeNonMovableNode == null)
            {
                return;
            }

            var loadedSegments = new List<IFixedOverlaySegment>();
            foreach (XmlNode childNode in fixedSizeNonMovableNode.ChildNodes)
            {
                if ((childNode.NodeType == XmlNodeType.Element) && (((XmlElement)childNode).Name == "OverlaySegment"))
                {
                    FixedOverlaySegment desc = new FixedOverlaySegment();
                    desc.Load((XmlElement)childNode);
                    loadedSegments.Add(desc);
                }
            }
            DefaultFixedSizeNonMoveableOverlay = loadedSegments.ToArray();
        }

        private void LoodFlashrangeSpecificDefaultLayout(XmlNode flashRangeSpecificNode)
        {
            if (flashRangeSpecificNode == null)
            {
                return;
            }

            var loadedSegments = new List<IFlashRangeSpecificModelHandle>();
            foreach (XmlNode childNode in flashRangeSpecificNode.ChildNodes)
            {
                // Only children named ClusterOverlay or GlobalOverlay are loaded; comment or text
                // nodes under this element are skipped.
                var name = childNode.Name;
                switch (name)
                {
                    case "ClusterOverlay":
                        {
                            ClusterCalibrationModelHandle desc = new ClusterCalibrationModelHandle();
                            desc.Load((XmlElement)childNode);
                            loadedSegments.Add(desc);
                        }
                        break;
                    case "GlobalOverlay":
                        {
                            GlobalCalibrationModelHandle desc = new GlobalCalibrationModelHandle();
                            desc.Load((XmlElement)childNode);
                            loadedSegments.Add(desc);
                        }
                        break;
                }
                
            }
            // Replaces any handles loaded before; an element with no matching children gives an
            // empty array.
            DefaultFlashRangeSpecificHandles = loadedSegments.ToArray();
        }

        /// <summary>
        /// A null node leaves the existing rasters unchanged.
        /// </summary>
        private void LoadDefaultRasters(XmlNode defaultRastersNode)
        {
            if (defaultRastersNode == null)
            {
                return;
            }
            var defaultRasters = new DefaultRasters();
            defaultRasters.Load(defaultRastersNode);
            _defaultRasters = defaultRasters;
        }
    }
}
