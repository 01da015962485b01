/*
 * Reads XCP-related export settings from the direct children of one XML element and exposes them
 * as read-only properties. Load visits the children once and matches each one by element name.
 * Unknown names are ignored, and a repeated name overwrites the earlier value. Settings missing
 * from the XML keep their field defaults: export supported is true, maximum XCP version is 261,
 * and everything else is false or zero.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Xml;


	using FunctionLibrary;

	public class A2LExport : IA2LExport
	{
		#region fields
		private uint _minimumRequiredAMLVersion;
		/// <summary>
		/// Stays true unless an XcpExportSupported child says otherwise; bool.Parse accepts only
		/// true or false, in any letter case.
		/// </summary>
		private bool _xcpExportSupported = true;
		/// <summary>
		/// Null until an XcpAccessTypes child is loaded; each such child replaces it with a fresh
		/// XcpAccess.
		/// </summary>
		private IXcpAccess _xcpAccessTypes;
		private uint _maximumSupportedXcpVersion = 261;
		private bool _daqPackedModeSupported;
		private uint _daqTaskDuration;
		/// <summary>
		/// Created up front and loaded in place, so SupportedOptionalXcpCommands is never null,
		/// even without an OptionalCommandSupport child.
		/// </summary>
		private OptionalXcpCommands _optionalXcpCommands = new OptionalXcpCommands();
		#endregion

		#region new members
		public uint MinimumRequiredAMLVersion
		{
			get { return _minimumRequiredAMLVersion; }
		}

		public bool XcpExportSupported
		{
			get { return _xcpExportSupported; }
		}

		public IXcpAccess XcpAccessTypes
		{
			get { return _xcpAccessTypes; }
		}

		public uint MaximumSupportedXcpVersion
		{
			get { return _maximumSupportedXcpVersion; }
		}

		public bool DaqPackedModeSupported
		{
			get { return _daqPackedModeSupported; }
		}

		public uint DaqTaskDuration
		{
			get { return _daqTaskDuration; }
		}

		public IOptionalXcpCommands SupportedOptionalXcpCommands
		{
			get { return _optionalXcpCommands; }
		}
		#endregion

		#region public methods
		public void Load(XmlElement element)
		{
			foreach (XmlNode child in element.ChildNodes)
			{
				string name = child.Name;

				if (name == "MinimumRequiredAMLVersion")
				{
					string version = child.InnerText;
					_minimumRequiredAMLVersion = Dorsavel.ETKA2LHandler.AmlVersionConversion.ToNumber(version);
				}
				else if (name == "XcpExportSupported")
				{
					_xcpExportSupported = bool.Parse(child.InnerText);
				}
				else if (name == "XcpAccessTypes")
				{
					IXcpAccess access = new XcpAccess();
					access.Load(child as XmlElement);
					_xcpAccessTypes = access;
				}
				else if (name == "MaximumSupportedXcpVersion")
				{
					Converters.TryGetUIntValue(child.InnerText, out _maximumSupportedXcpVersion);
				}
				else if (name == "DaqPackedMode")
				{
					// Supported and DaqTaskDurationUs must both be direct children of
					// DaqPackedMode, and the duration must parse as a uint.
					_daqPackedModeSupported = bool.Parse(child.SelectSingleNode("Supported").InnerText);
					_daqTaskDuration = uint.Parse(child.SelectSingleNode("DaqTaskDurationUs").InnerText);
				}
				else if (name == "OptionalCommandSupport")
				{
					_optionalXcpCommands.Load(child);
				}
			}
		}
		#endregion
	}
}
