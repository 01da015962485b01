/*
 * Aggregates the visual parameter layout of a device description: memory, overlay, trigger and
 * raster layouts, page switching, cold-start handshake, hex editor, status, hardware-info and
 * control entries, bypass methods, project identification, distab data and several support flags.
 * Load makes one pass over the element children of the root. It hands each known child to a new
 * sub-object's Load or to a private helper, then stores the result in the matching field. Nothing
 * is reset first, so any part whose element is absent keeps its earlier value: null for
 * sub-objects, false for flags. Unknown elements are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core;

namespace DORSAVEL.XCT.BLC.Model
{
    public class VisualParameters : IVisualParameters
    {
        /// <summary>
        /// Interface-typed fields hold whatever Load created; their public setters also let callers
        /// replace them after loading.
        /// </summary>
        private IMemoryLayout memoryLayoutField;
        private IOverlayLayout overlayLayoutField;
        private ITriggerLayout triggerLayoutField;
        /// <summary>
        /// Held as the concrete type so Load can call its own Load; the property exposes it only as
        /// IPageSwitchMethod, without a setter.
        /// </summary>
        private PageSwitchMethod pageSwitchMethod;
        private IColdstartHandshake coldStartHandshake;

        /// <summary>
        /// Same pattern: the concrete RasterLayout is kept here, and the RasterLayout property
        /// exposes it read-only through IRasterLayout.
        /// </summary>
        private RasterLayout rasterLayoutField;

        private IHexEditor hexEditorField;

        /// <summary>
        /// Array that contains all XETK status parameters.
        /// </summary>
        private IStatus[] xetkStatusField;

        /// <summary>
        /// Filled by LoadXetkHwInfos from Info children; null until an XetkHwInfo element is
        /// loaded.
        /// </summary>
        private IHwInfo[] xetkHwInfoField;

        private IControl xetkControlField;

        /// <summary>
        /// Bypass methods and project identification have no setters; Load is the only way to
        /// assign them.
        /// </summary>
        private BypassMethods bypassMethods;

        private ProjectIdentification projectIdentification;

        /// <summary>
        /// The three support flags start false and are set only from their own elements during
        /// Load.
        /// </summary>
        private bool oneShotMeasurementSupported;

        // Distab
        private DistabModel _distabModel = new DistabModel();

        private bool _loggerSupported;

        private bool _debugInfoSupported;

        #region Properties

        public IMemoryLayout MemoryLayout
        {
            get
            {
                return memoryLayoutField;
            }
            set
            {
                memoryLayoutField = value;
            }
        }

        public IOverlayLayout OverlayLayout
        {
            get { return this.overlayLayoutField; }
            set { this.overlayLayoutField = value; }
        }

        public ITriggerLayout TriggerLayout
        {
            get { return this.triggerLayoutField; }
            set { this.triggerLayoutField = value; }
        }

        public IPageSwitchMethod PageSwitchMethod
        {
            get { return pageSwitchMethod; }
        }

        
        public IColdstartHandshake ColdstartHandshake
        {
            get { return this.coldStartHandshake; }
            set { this.coldStartHandshake = value; }
        }

        
        public IRasterLayout RasterLayout
        {
            get { return rasterLayoutField; }
        }

        
        public IHexEditor HexEditor
        {
            get { return hexEditorField; }
            set { hexEditorField = value; }
        }
        
        /// <summary>
        /// Array that contains all XETK status parameters.
        /// </summary>
        public IStatus[] XetkStatus
        {
            get
            {
                return this.xetkStatusField;
            }
            set
            {
                this.xetkStatusField = value;
            }
        }
        
        public IHwInfo[] XetkHwInfo
        {
            get
            {
                return this.xetkHwInfoField;
            }
            set
            {
                this.xetkHwInfoField = value;
            }
        }

        
        public IControl XetkControl
        {
            get
            {
                return this.xetkControlField;
            }
            set
            {
                this.xetkControlField = value;
            }
        }

        
        public IBypassMethods BypassMethods
        {
            get { return this.bypassMethods; }
        }

        public IProjectIdentification ProjectIdentification
        {
            get { return this.projectIdentification; }
        }

        public bool OneShotMeasurementSupported
        {
            get { return this.oneShotMeasurementSupported; }
        }

        /// <summary>
        /// Created with the object, so Distab is never null even without a Distab element. Load
        /// feeds that same instance rather than replacing it, so repeated Distab elements all load
        /// into one model.
        /// </summary>
        public IDistabModel Distab
        {
            get { return _distabModel; }
        }

        public bool LoggerSupported
        {
            get { return _loggerSupported; }
        }

        public bool DebugInfoSupported
        {
            get { return _debugInfoSupported; }
        }
        #endregion Properties

        #region Load

        /// <summary>
        /// The method deserializes and loads the data 
        /// into a VisualParameterLayout object.
        /// </summary>
        /// <param name="pVisualParametersElement">
        ///     xml root element that define a VisualParameterLayout object.
        /// </param>
        public void Load(XmlElement pVisualParametersElement)
        {
            // Children are processed in document order. An exception from any sub-object's Load
            // leaves the earlier parts loaded and the later ones untouched.
            foreach (XmlNode vpNode in pVisualParametersElement.ChildNodes)
            {
                if (vpNode.NodeType == XmlNodeType.Element)
                {
                    // Non-element nodes are skipped before this switch. Each case builds a fresh
                    // sub-object per occurrence, so a repeated element replaces the earlier
                    // result.
                    switch (((XmlElement)vpNode).Name)
                    {
                        #region supported parameters

                        case "MemoryLayout":
                            // Memory, overlay, trigger, hex editor and control results are
                            // assigned through their property setters, while the others write
                            // their fields directly; both end up in the same fields.
                            IMemoryLayout memLayout = new MemoryLayout();
                            memLayout.Load((XmlElement)vpNode);
                            this.MemoryLayout = memLayout;
                            break;
                        case "OverlayLayout":
                            OverlayLayout ovLayout = new OverlayLayout();
                            ovLayout.Load((XmlElement)vpNode);
                            this.OverlayLayout = ovLayout;
                            break;
                        case "TriggerLayout":
                            TriggerLayout trLayout = new TriggerLayout();
                            trLayout.Load((XmlElement)vpNode);
                            this.TriggerLayout = trLayout;
                            break;
                        case "PageSwitchMethod":
                            pageSwitchMethod = new PageSwitchMethod();
                            pageSwitchMethod.Load((XmlElement)vpNode);
                            break;
                        case "ColdstartHandshake":
                            coldStartHandshake = new ColdstartHandshake();
                            coldStartHandshake.Load((XmlElement)vpNode);
                            break;
                        case "RasterLayout":
                            rasterLayoutField = new RasterLayout();
                            rasterLayoutField.Load((XmlElement)vpNode);
                            break;
                        case "HexEditor":
                            IHexEditor hexEditor = new HexEditor();
                            hexEditor.Load((XmlElement)vpNode);
                            this.HexEditor = hexEditor;
                            break;
                        case "XetkStatus":
                            LoadXetkStatus((XmlElement)vpNode);
                            break;
                        case "XetkHwInfo":
                            LoadXetkHwInfos((XmlElement)vpNode);
                            break;
                        case "XetkControl":
                            IControl control = new Control();
                            control.Load((XmlElement)vpNode);
                            this.XetkControl = control;
                            break;
                        case "BypassMethods":
                            this.bypassMethods = new BypassMethods();
                            // BypassMethods is loaded through LoadXml, not Load.
                            this.bypassMethods.LoadXml((XmlElement)vpNode);
                            break;
                        case "OneShotMeasurement":
                            // Only the IsAvailable child is read. If it is missing,
                            // SelectSingleNode returns null and reading InnerText throws
                            // NullReferenceException.
                            XmlNode onsShotNode = vpNode.SelectSingleNode("IsAvailable");
                            this.oneShotMeasurementSupported = bool.Parse(onsShotNode.InnerText);
                            break;

                        case "ProjectIdentification":
                            this.projectIdentification = new ProjectIdentification();
                            // ProjectIdentification.Load takes the XmlNode itself, without a cast
                            // to XmlElement.
                            this.projectIdentification.Load(vpNode);
                            break;

                        case "Distab":
                            _distabModel.Load((XmlElement)vpNode);
                            break;

                        case "Logger":
                            // Logger and DebugInfo both read only their Supported child. A missing
                            // child throws NullReferenceException, and text other than true or
                            // false throws FormatException.
                            _loggerSupported = Boolean.Parse(vpNode.SelectSingleNode("Supported").InnerText);
                        break;

                        case "DebugInfo":
                            _debugInfoSupported = Boolean.Parse(vpNode.SelectSingleNode("Supported").InnerText);
                        break;
                        #endregion supported parameters
                        // Unlisted element names are skipped without error.
                        default:
                            // ignore this element
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The method deserializes and loads the xetk status supported layout data. 
        /// into a VisualParameterLayout object.
        /// </summary>
        /// <param name="pXetkStatusElement">
        ///     xml input vpRoot element of xetk status part that define a VisualParameterLayout object.
        /// </param>
        private void LoadXetkStatus(XmlElement pXetkStatusElement)
        {
            // Only element children named Status are loaded, in document order; an XetkStatus
            // element with none sets an empty array, not null.
            List<IStatus> statusList = new List<IStatus>();

            foreach (XmlNode node in pXetkStatusElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && ((XmlElement)node).Name == "Status")
                {
                    IStatus hardwareStatusInfo = new Status();
                    // Status.Load parses Key, Size and radix text, so malformed values throw here.
                    hardwareStatusInfo.Load((XmlElement)node);
                    statusList.Add(hardwareStatusInfo);
                }
            }
            this.XetkStatus = statusList.ToArray();
        }

        private void LoadXetkHwInfos(XmlElement infoRootElement)
        {
            List<IHwInfo> infos = new List<IHwInfo>();

            // Works like LoadXetkStatus for Info children: each is loaded as a HwInfo, and the
            // resulting array, possibly empty, replaces XetkHwInfo.
            foreach (XmlNode node in infoRootElement.ChildNodes) {
                if (node.NodeType == XmlNodeType.Element &&
                    ((XmlElement)node).Name == "Info") {
                    IHwInfo info = new HwInfo();
                    info.Load((XmlElement)node);
                    infos.Add(info);
                }
            }

            this.XetkHwInfo = infos.ToArray();
        }

        #endregion Load

    }
}
