/*
 * Exposes an IA2LExportSettings object to the automation API. Reads and writes pass through to it,
 * with range checks, and most XCP-related setters also turn on the export they belong to. Version
 * numbers are packed into uint enums and cast to and from the wrapped settings' uint fields.
 * XcpExport and SyncDmaStimExport can only become true when the wrapped settings report support
 * for them. Equality follows the wrapped settings' hash code, and VerifyProject compares a project
 * against the one passed at construction.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.APIObjects
{
    public class APIA2LExportSettings
    {
        #region Private Members

        /// <summary>
        /// The settings which this object is a API interface for.
        /// </summary>
        readonly IA2LExportSettings _a2LExportSettings;

        /// <summary>
        /// The project where the settings were created.
        /// </summary>
        readonly IProject _creationProject;

        readonly IRuntimeScriptEnvironment _runtimeScriptEnvironment;

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Stores the given references as they are; creatingProject is what VerifyProject compares
        /// against later.
        /// </summary>
        public APIA2LExportSettings(IA2LExportSettings settings, IProject creatingProject,
            IRuntimeScriptEnvironment runtimeScriptEnvironment)
        {
            _a2LExportSettings = settings;
            _creationProject = creatingProject;
            _runtimeScriptEnvironment = runtimeScriptEnvironment;
        }

        #endregion

        #region Public Members - Read-Only

        public IA2LExportSettings A2LExportSettings { get { return _a2LExportSettings; } }

        /// <summary>
        /// Delegates to the wrapped settings, so two wrappers around the same settings object hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return _a2LExportSettings.GetHashCode();
        }

        /// <summary>
        /// True for any non-null object whose hash code equals that of the wrapped settings, which
        /// includes another wrapper of the same settings or the settings object itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null && GetHashCode() == obj.GetHashCode();
        }

        /// <summary>
        /// Returns false for null; otherwise it relies on the project's Equals against the creation
        /// project.
        /// </summary>
        public bool VerifyProject(IProject project)
        {
            return project != null && project.Equals(_creationProject);
        }

        #endregion

        #region ETK/XETK

        /// <summary>
        /// Each value packs major &lt;&lt; 16 | minor &lt;&lt; 8 | patch, so numeric order matches
        /// version order while minor and patch stay below 256; for example, 2.2.1 is 131072 + 512 +
        /// 1 = 131585.
        /// </summary>
        public enum EtkXetkAmlVersion : uint
        {
            ETK_XETK_AML_1_0_0 = ((1U << 16) | (0U << 8) | 0U),
            ETK_XETK_AML_1_1_0 = ((1U << 16) | (1U << 8) | 0U),
            ETK_XETK_AML_1_2_0 = ((1U << 16) | (2U << 8) | 0U),
            ETK_XETK_AML_1_3_0 = ((1U << 16) | (3U << 8) | 0U),

            ETK_XETK_AML_2_0_0 = ((2U << 16) | (0U << 8) | 0U),
            ETK_XETK_AML_2_1_0 = ((2U << 16) | (1U << 8) | 0U),
            ETK_XETK_AML_2_2_0 = ((2U << 16) | (2U << 8) | 0U),
            ETK_XETK_AML_2_2_1 = ((2U << 16) | (2U << 8) | 1U),
            ETK_XETK_AML_2_3_0 = ((2U << 16) | (3U << 8) | 0U),
            ETK_XETK_AML_2_4_0 = ((2U << 16) | (4U << 8) | 0U),
            ETK_XETK_AML_2_5_0 = ((2U << 16) | (5U << 8) | 0U),
            ETK_XETK_AML_2_6_0 = ((2U << 16) | (6U << 8) | 0U),
            ETK_XETK_AML_2_7_0 = ((2U << 16) | (7U << 8) | 0U),
            ETK_XETK_AML_2_8_0 = ((2U << 16) | (8U << 8) | 0U),
            ETK_XETK_AML_2_9_0 = ((2U << 16) | (9U << 8) | 0U),
            ETK_XETK_AML_2_10_0 = ((2U << 16) | (10U << 8) | 0U),
            ETK_XETK_AML_2_11_0 = ((2U << 16) | (11U << 8) | 0U),
        }

        public bool EtkXetkExport
        {
            get { return _a2LExportSettings.EtkXetkExport; }
            set { _a2LExportSettings.EtkXetkExport = value; }
        }

        public EtkXetkAmlVersion MinimumEtkXetkAmlVersion
        {
            // The stored uint is cast directly, so a number with no matching member still comes
            // back as a numeric enum value.
            get { return (EtkXetkAmlVersion)_a2LExportSettings.MinimumEtkXetkAmlVersion; }
        }

        public EtkXetkAmlVersion MaximumEtkXetkAmlVersion
        {
            // Taken from the enum's declared members rather than the settings, so it is
            // ETK_XETK_AML_2_11_0 (131072 + 2816 = 133888).
            get { return Enum.GetValues(typeof(EtkXetkAmlVersion)).Cast<EtkXetkAmlVersion>().Max(); }
        }

        public EtkXetkAmlVersion SelectedEtkXetkAmlVersion
        {
            get { return (EtkXetkAmlVersion)_a2LExportSettings.SelectedEtkXetkAmlVersion; }
            // A value below the minimum is ignored without error, and no upper bound is checked.
            // An accepted value also turns on ETK/XETK export.
            set
            {
                if (value >= MinimumEtkXetkAmlVersion)
                {
                    _a2LExportSettings.SelectedEtkXetkAmlVersion = (uint)value;
                    EtkXetkExport = true;
                }
            }
        }

        #endregion

        #region XCP

        /// <summary>
        /// Packed as major &lt;&lt; 8 | minor; for example, 1.5 is 256 + 5 = 261.
        /// </summary>
        public enum XcpAmlVersion : uint
        {
            XCP_AML_1_0 = ((1U << 8) | 0U),
            XCP_AML_1_1 = ((1U << 8) | 1U),
            XCP_AML_1_2 = ((1U << 8) | 2U),
            XCP_AML_1_3 = ((1U << 8) | 3U),
            XCP_AML_1_4 = ((1U << 8) | 4U),
            XCP_AML_1_5 = ((1U << 8) | 5U),
        }

        public bool XcpExportSupported
        {
            get { return _a2LExportSettings.XcpExportSupported; }
        }

        public bool XcpExport
        {
            get { return _a2LExportSettings.XcpExport; }
            // A request for true is reduced to false when XCP export is unsupported, so enabling
            // can silently fail.
            set { _a2LExportSettings.XcpExport = XcpExportSupported && value; }
        }

        public XcpAmlVersion MinimumXcpAmlVersion
        {
            get { return (XcpAmlVersion)_a2LExportSettings.MinimumXcpAmlVersion; }
        }

        public XcpAmlVersion MaximumXcpAmlVersion
        {
            get { return (XcpAmlVersion)_a2LExportSettings.MaximumXcpAmlVersion; }
        }

        public XcpAmlVersion SelectedXcpAmlVersion
        {
            get { return (XcpAmlVersion)_a2LExportSettings.SelectedXcpVersion; }
            // Values outside the minimum..maximum range are ignored. For an accepted value,
            // XcpExport is set to true, but that only sticks if XCP is supported.
            set
            {
                if (value >= MinimumXcpAmlVersion && value <= MaximumXcpAmlVersion)
                {
                    _a2LExportSettings.SelectedXcpVersion = (uint)value;
                    XcpExport = true;
                }
            }
        }

        public bool IncludeTdmRastersForXcp
        {
            get
            {
                return _a2LExportSettings.IncludeTdmRastersForXcp;
            }

            // Setting true also requests XCP export, while setting false leaves XcpExport
            // unchanged.
            set
            {
                _a2LExportSettings.IncludeTdmRastersForXcp = value;
                if (value)
                    XcpExport = true;
            }
        }

        public string IpAddress
        {
            get
            {
                return _a2LExportSettings.IpAddress;
            }

            set
            {
                var match = Regex.Match(value, @"([0-9]+\.){3}[0-9]+");
                if (!match.Success || match.Value != value)
                    throw new XCTAutomationAPIException("Invalid IP address specified: " + value);

                // Only reached for a valid address, so a rejected value leaves the stored address
                // unchanged.
                _a2LExportSettings.IpAddress = value;
                XcpExport = true;
            }
        }

        public uint Port
        {
            get
            {
                return _a2LExportSettings.Port;
            }

            set
            {
                // Any uint, including 0, is stored, and every assignment requests XCP export.
                _a2LExportSettings.Port = value;
                XcpExport = true;
            }
        }

        public bool Tcp
        {
            get { return _a2LExportSettings.Tcp; }

            set
            {
                _a2LExportSettings.Tcp = value;
                // Only true requests XCP export; false just clears the TCP flag.
                if (value)
                    XcpExport = true;
            }
        }

        public string TransportLayerIntanceTcp
        {
            get { return _a2LExportSettings.TransportLayerIntanceTcp; }

            // A non-blank name enables TCP and XCP. A null or whitespace name is still stored but
            // leaves both flags as they were.
            set
            {
                _a2LExportSettings.TransportLayerIntanceTcp = value;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    Tcp = true;
                    XcpExport = true;
                }
            }
        }

        public bool Udp
        {
            get
            {
                return _a2LExportSettings.Udp;
            }

            set
            {
                _a2LExportSettings.Udp = value;
                if (value)
                    XcpExport = true;
            }
        }

        public string TransportLayerIntanceUdp
        {
            get { return _a2LExportSettings.TransportLayerIntanceUdp; }

            set
            {
                // A non-blank name enables UDP and XCP, mirroring the TCP instance setter; a blank
                // name changes no flags.
                _a2LExportSettings.TransportLayerIntanceUdp = value;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    Udp = true;
                    XcpExport = true;
                }
            }            
        }

        public bool SyncDmaStimSupported
        {
            get
            {
                return _a2LExportSettings.SyncDmaStimSupported;
            }
        }

        public bool SyncDmaStimExport
        {
            get
            {
                return _a2LExportSettings.SyncDmaStimExport;
            }

            set
            {
                // Like XcpExport, true is kept only when the settings report support.
                _a2LExportSettings.SyncDmaStimExport = SyncDmaStimSupported && value;
            }
        }

        #endregion
    }
}
