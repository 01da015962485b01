/*
 * Keeps a project's page switch method settings: method version, autostart behaviour, mailbox,
 * write and read OCT entries, OMD and EBC. Populate fills them from the TP_BLOB of ETK_XETK_DATA,
 * and ExtractData writes them back; the OCT, OMD and EBC sections are written only as the first
 * configuration's model says they are available. Its own modified events, and Lert version changes
 * in the parent's calibration handles, rerun a plausibility check. That check compares the
 * settings with every configuration's model and replaces unsupported versions and CIDs with
 * supported ones.
 */
namespace DORSAVEL.XCT.BLC.Project {
	using System;
	using DORSAVEL.XCT.BLC.Model;
	using FunctionLibrary;

	public partial class PageSwitchMethod : Modifiable, IPageSwitchMethod {
		private const string INVALID_FEATURE_OMD_CID = "OmdCid";
		private const string INVALID_FEATURE_EBC_CID = "EbcCid";

		/// <summary>
		/// Supplies the project whose configurations drive the checks and the calibration handles
		/// subscribed to in the constructor. The constructor dereferences it, so it must be
		/// non-null.
		/// </summary>
		private readonly ProjectData _parent;

		private PsmVersion _version;
		private EAutostartBehavior _autostart;
		/// <summary>
		/// The mailbox object is kept even while page switching is None, so its values survive
		/// switching back to Mailbox.
		/// </summary>
		private IPsmMailbox _mailbox;
		private EPageSwitching _pageSwitching;
		private IPsmOct _octWp;
		private IPsmOct _octRp;
		private IPsmOmd _omd;
		private IPsmEbc _ebc;

		private string _errorMessage;
		private string _invalidFeatureId;

		/// <summary>
		/// Raised at the end of each plausibility check run that is not suppressed, after all
		/// configurations have been checked.
		/// </summary>
		public event VoidEventHandler PlausibilityChecked;


		#region				C'tor

		public PageSwitchMethod(ProjectData parent) {
			_parent = parent;
			this.ModificationController.Owner = this;
			this.ModificationController.Parent = parent;
			// The defaults are autostart RequestAndStop and mailbox page switching. The version
			// keeps its enum default until Populate or SetDefaultValues assigns one.
			_autostart = EAutostartBehavior.RequestAndStop;
			_mailbox = new PsmMailbox(this);
			_pageSwitching = EPageSwitching.Mailbox;
			_octWp = new PsmOct(this);
			_octRp = new PsmOct(this);
			_omd = new PsmOmd(this);
			_ebc = new PsmEbc(this);

			// The subscription is skipped when the parent has no calibration handles at
			// construction time.
			if (parent.CalibrationHandles != null) {
				parent.CalibrationHandles.AfterLertVersionChanged += AfterLertVersionChanged;
			}

			// Every modified event of this object's controller triggers a plausibility check, so
			// the check runs after each committed change.
			this.ModificationController.OnModifiedEventHandler += OnModified;
		}

		private void OnModified(IModifiable sender, IModificationEventArgs e) {
			PlausibilityCheck();
		}

		private void AfterLertVersionChanged(ICalibrationHandles handles) {
			PlausibilityCheck();
		}
		#endregion

		#region				IPageSwitchMethod implementation

		public PsmVersion Version {
			get { return _version; }
			set {
				if (_version != value) {
					_version = value;
					this.ModificationController.Modified = true;
				}
			}
		}

		public EPageSwitching PageSwitching {
			get { return _pageSwitching; }
			set {
				if (_pageSwitching != value) {
					_pageSwitching = value;
					this.ModificationController.Modified = true;
				}
			}
		}

		public IPsmMailbox Mailbox {
			get {
				// Returns null unless page switching is Mailbox, so callers must check before use.
				if (_pageSwitching == EPageSwitching.Mailbox) {
					return _mailbox;
				}
				return null;
			}
		}

		public EAutostartBehavior AutostartBehavior {
			get { return _autostart; }
			set {
				if (_autostart != value) {
					_autostart = value;
					this.ModificationController.Modified = true;
				}
			}
		}

		public IPsmOct OctWp {
			get { return _octWp; }
		}

		public IPsmOct OctRp {
			get { return _octRp; }
		}

		public IPsmOmd Omd {
			get { return _omd; }
		}

		public IPsmEbc Ebc {
			get { return _ebc; }
		}

		public bool Valid {
			// Valid when no error message is set; a null or empty message both count as valid.
			get { return string.IsNullOrEmpty(_errorMessage); }
		}

		public string ErrorMessage {
			get { return _errorMessage; }
		}

		public string InvalidFeatureId {
			get {
				return _invalidFeatureId;
			}
		}

		#region				PSM <--> OHI data
		/// <summary>
		/// Extract Data from this Page Switch Method to given OHI data.
		/// </summary>
		/// <param name="ohiData"></param>
		public void ExtractData(ETK_XETK_DATA ohiData) {
			// NotAvailable removes the whole page switch section from the blob instead of writing
			// a version.
			if (_version == PsmVersion.NotAvailable) {
				ohiData.TP_BLOB.PAGE_SWITCH_METHOD = null;
				return;
			}
			// An existing section is reused, so subsections not rewritten below keep their values.
			if (ohiData.TP_BLOB.PAGE_SWITCH_METHOD == null) {
				ohiData.TP_BLOB.PAGE_SWITCH_METHOD = new TP_BLOBPAGE_SWITCH_METHOD();
			}
			ohiData.TP_BLOB.PAGE_SWITCH_METHOD.VERSION = (uint) _version;
			ohiData.TP_BLOB.PAGE_SWITCH_METHOD.AUTOSTART_BEHAVIOUR = OhiXctDataConverter.Xct2OhiAutostartBehavior(_autostart);
			ohiData.TP_BLOB.PAGE_SWITCH_METHOD.AUTOSTART_BEHAVIOURSpecified = true;

			if (_pageSwitching == EPageSwitching.Mailbox) {
				// The mailbox subsection is built anew on each extraction rather than updated.
				ohiData.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX = new TP_BLOBPAGE_SWITCH_METHODMAILBOX();
				ohiData.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX.VERSION = _mailbox.Version;
				ohiData.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX.SETUP_TIME = _mailbox.SetupTime;
				ohiData.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX.ADDRESS = _mailbox.Address;
			} else {
				ohiData.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX = null;
			}

			// Without a model for the first configuration, the OCT, OMD and EBC subsections are
			// neither written nor cleared; they keep whatever the blob already held.
			IModelData modelData = FirstConfigModel;
			//This is very strange: The description file has to be available, don't know why...
			if (modelData != null) {
				// The write and read OCT entries are written or removed together, based on a
				// single OCT availability flag.
				if (modelData.VisualParameters.PageSwitchMethod.OCT.IsAvailable) {
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_WP = new TP_BLOBPAGE_SWITCH_METHODOCT_WP();
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_WP.TYPE = _octWp.Type;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_WP.ADDRESS = _octWp.Address;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_WP.LENGTH = _octWp.MaxLength;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_RP = new TP_BLOBPAGE_SWITCH_METHODOCT_RP();
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_RP.TYPE = _octRp.Type;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_RP.ADDRESS = _octRp.Address;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_RP.LENGTH = _octRp.MaxLength;
				} else {
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_WP = null;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_RP = null;
				}

				if (modelData.VisualParameters.PageSwitchMethod.OMD.IsAvailable) {
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OMD = new TP_BLOBPAGE_SWITCH_METHODOMD();
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OMD.OMD_VERSION = _omd.Version;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OMD.OMD_CID = _omd.CID;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OMD.OMD_ADDRESS = (uint) _omd.Address;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OMD.OMD_MAX_LENGTH = _omd.MaxLength;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OMD.OMD_NUMBER_OF_EMU_HANDLES = _omd.NumberOfEmuHandles;
				} else {
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OMD = null;
				}

				if (modelData.VisualParameters.PageSwitchMethod.EBC.IsAvailable) {
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.EBC = new TP_BLOBPAGE_SWITCH_METHODEBC();
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.EBC.EBC_VERSION = _ebc.Version;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.EBC.EBC_CID = _ebc.CID;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.EBC.EBC_ADDRESS = (uint) _ebc.Address;
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.EBC.EBC_MAX_LENGTH = _ebc.MaxLength;
				} else {
					ohiData.TP_BLOB.PAGE_SWITCH_METHOD.EBC = null;
				}
			}
		}


		/// <summary>
		/// The first configuration's model, or null when there is no parent, no project or no
		/// configuration.
		/// </summary>
		private IModelData FirstConfigModel {
			get {
				IModelData modelData = null;
				if (_parent != null && _parent.Project != null &&
					_parent.Project.Configurations.Count > 0) {
					modelData = _parent.Project.Configurations[0].ModelData;
				}
				return modelData;
			}
		}

		/// <summary>
		/// Populate given project data to this Page Switch Method.
		/// </summary>
		/// <param name="ohiData"></param>
		public void Populate(ETK_XETK_DATA ohiData) {
			// When the section is missing, only the version becomes NotAvailable; autostart,
			// mailbox and the sub-settings keep their current values.
			if (ohiData.TP_BLOB.PAGE_SWITCH_METHOD == null) {
				_version = PsmVersion.NotAvailable;
			} else {
				// These fields are assigned directly, so changing version, autostart or page
				// switching here raises no modification event on its own.
				_version = (PsmVersion)ohiData.TP_BLOB.PAGE_SWITCH_METHOD.VERSION;
				_autostart = OhiXctDataConverter.Ohi2XctAutostartBehavior(ohiData.TP_BLOB.PAGE_SWITCH_METHOD.AUTOSTART_BEHAVIOUR);
				// Page switching is inferred from whether a MAILBOX node is present.
				_pageSwitching = ohiData.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX != null ? EPageSwitching.Mailbox : EPageSwitching.None;
				
				if (_pageSwitching == EPageSwitching.Mailbox) {
					_mailbox.Version = ohiData.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX.VERSION;
					_mailbox.SetupTime = ohiData.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX.SETUP_TIME;
					_mailbox.Address = ohiData.TP_BLOB.PAGE_SWITCH_METHOD.MAILBOX.ADDRESS;
				}

				TP_BLOBPAGE_SWITCH_METHODOCT_WP wp = ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_WP;
				if (wp != null) {
					_octWp.Type = wp.TYPE;
					_octWp.Address = wp.ADDRESS;
					_octWp.MaxLength = wp.LENGTH;
				} else {
					// An absent OCT, OMD or EBC node resets the matching settings to zero rather
					// than keeping the old values.
					_octWp.Type = 0;
					_octWp.Address = 0;
					_octWp.MaxLength = 0;
				}

				TP_BLOBPAGE_SWITCH_METHODOCT_RP rp = ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OCT_RP;
				if (rp != null) {
					_octRp.Type = rp.TYPE;
					_octRp.Address = rp.ADDRESS;
					_octRp.MaxLength = rp.LENGTH;
				} else {
					_octRp.Type = 0;
					_octRp.Address = 0;
					_octRp.MaxLength = 0;
				}

				TP_BLOBPAGE_SWITCH_METHODOMD omd = ohiData.TP_BLOB.PAGE_SWITCH_METHOD.OMD;
				if (omd != null) {
					_omd.Version = omd.OMD_VERSION;
					_omd.CID = omd.OMD_CID;
					_omd.Address = omd.OMD_ADDRESS;
					_omd.MaxLength = omd.OMD_MAX_LENGTH;
					_omd.NumberOfEmuHandles = omd.OMD_NUMBER_OF_EMU_HANDLES;
				} else {
					_omd.Version = 0;
					_omd.CID = 0;
					_omd.Address = 0;
					_omd.MaxLength = 0;
					_omd.NumberOfEmuHandles = 0;
				}

				TP_BLOBPAGE_SWITCH_METHODEBC ebc = ohiData.TP_BLOB.PAGE_SWITCH_METHOD.EBC;
				if (ebc != null) {
					_ebc.Version = ebc.EBC_VERSION;
					_ebc.CID = ebc.EBC_CID;
					_ebc.Address = ebc.EBC_ADDRESS;
					_ebc.MaxLength = ebc.EBC_MAX_LENGTH;
				} else {
					_ebc.Version = 0;
					_ebc.CID = 0;
					_ebc.Address = 0;
					_ebc.MaxLength = 0;
				}

				if (ohiData.TP_BLOB.PAGE_SWITCH_METHOD.ETK_XETK_REF != null && ohiData.TP_BLOB.PAGE_SWITCH_METHOD.ETK_XETK_REF.Length > 0) {
					foreach (ulong reference in ohiData.TP_BLOB.PAGE_SWITCH_METHOD.ETK_XETK_REF) {
						if (reference == 1) {
							return;
						}
					}
				}
			}
		}
		#endregion

		#endregion

		#region				PlausibilityCheck
		public void PlausibilityCheck() {
			// When the global suppressor is off, the messages are not reset and
			// PlausibilityChecked is not raised.
			if (PlausibilityCheckSuppressor.PlausiCheckEnabled == false) return;
			using (CategoryManager categoryManager =
				new CategoryManager(FunctionLibrary.Categories.PageSwitchMethod)) {
				// Both messages are cleared at the start of every run.
				_errorMessage = null;
				_invalidFeatureId = null;

				IProject project = _parent.Project;
				if (project != null) {
					// Each configuration model is checked in turn. A later model can override
					// corrections made for an earlier one, for example by replacing an OMD version
					// with its own first supported value.
					foreach (IConfiguration configuration in project.Configurations) {
						IModelData modelData = configuration.ModelData;
						if (modelData != null) {
							PlausibilityCheck(modelData);
						}
					}
				}

				if (PlausibilityChecked != null) {
					PlausibilityChecked();
				}
			}
		}

		private void PlausibilityCheck(IModelData model) {
			DORSAVEL.XCT.BLC.Model.IPageSwitchMethod pageSwitchMethod = model.VisualParameters.PageSwitchMethod;
			// Begin/End groups all corrections for one model, so the modified event set inside
			// CheckPageSwitchMethod is delivered once, at EndModification, after every check has
			// run. That event reaches OnModified and so starts another plausibility check.
			this.ModificationController.BeginModification();
			// Runs first, so defaults taken from the model are in place before the version checks
			// below validate them.
			CheckPageSwitchMethod(pageSwitchMethod);
			CheckMethodVersion(pageSwitchMethod);
			CheckMailboxVersion(pageSwitchMethod);
			CheckOmdCid(pageSwitchMethod);
			CheckOmdVersion(pageSwitchMethod);
			CheckEbcCid(pageSwitchMethod);
			CheckEbcVersion(pageSwitchMethod);
			this.ModificationController.EndModification();
		}

		private void CheckPageSwitchMethod(DORSAVEL.XCT.BLC.Model.IPageSwitchMethod modelPsm) {
			// Switches mailbox page switching on when four things hold: the model has a mailbox,
			// the mailbox lacks register page switch support, page switching is off, and a method
			// version is set. It then applies the model's highest versions and CIDs.
			if (modelPsm.PageSwitchMailbox.IsAvailable && !modelPsm.PageSwitchMailbox.RegisterPageSwitchSupport &&
				_pageSwitching == EPageSwitching.None && _version != PsmVersion.NotAvailable) {

				// After this the condition above is false, so the rerun started by the deferred
				// modified event does not repeat this step.
				_pageSwitching = EPageSwitching.Mailbox;
				this.ModificationController.Modified = true;
				SetDefaultValues(modelPsm);
			}
		}

		///<summary>
		///Choose highest versions in description file
		///</summary>
		public void SetDefaultValues(DORSAVEL.XCT.BLC.Model.IPageSwitchMethod modelPsm) {
			// Each value is set only when the model lists candidates; otherwise the current value
			// stays.
			if (modelPsm.SupportedVersions != null && modelPsm.SupportedVersions.Length > 0) {
				_version = (PsmVersion)GetHighestNumber(modelPsm.SupportedVersions);
			}

			if (modelPsm.PageSwitchMailbox.SupportedVersions != null && modelPsm.PageSwitchMailbox.SupportedVersions.Length > 0) {
				_mailbox.Version = GetHighestNumber(modelPsm.PageSwitchMailbox.SupportedVersions);
				// A setup time of 0 becomes 100, while a nonzero setup time is kept.
				if (_mailbox.SetupTime == 0) {
					_mailbox.SetupTime = 100;
				}
			}

			if (modelPsm.OMD.IsAvailable) {
				if (modelPsm.OMD.SupportedCIDs != null && modelPsm.OMD.SupportedCIDs.Length > 0) {
					_omd.CID = GetHighestNumber(modelPsm.OMD.SupportedCIDs);
				}

				if (modelPsm.OMD.SupportedVersions != null && modelPsm.OMD.SupportedVersions.Length > 0) {
					_omd.Version = GetHighestNumber(modelPsm.OMD.SupportedVersions);
				}
			}

			if (modelPsm.EBC.IsAvailable) {
				if (modelPsm.EBC.SupportedCIDs != null && modelPsm.EBC.SupportedCIDs.Length > 0) {
					_ebc.CID = GetHighestNumber(modelPsm.EBC.SupportedCIDs);
				}

				if (modelPsm.EBC.SupportedVersions != null && modelPsm.EBC.SupportedVersions.Length > 0) {
					_ebc.Version = GetHighestNumber(modelPsm.EBC.SupportedVersions);
				}
			}
		}

		/// <summary>
		/// Returns the largest entry while skipping uint.MaxValue. For example, {3, 7,
		/// uint.MaxValue} gives 7, and an empty array or one holding only uint.MaxValue gives 0.
		/// </summary>
		private uint GetHighestNumber(uint[] numbers) {
			uint result = 0;
			foreach (uint number in numbers) {
				if (number > result && number != uint.MaxValue) {
					result = number;
				}
			}

			return result;
		}

		private void CheckMethodVersion(DORSAVEL.XCT.BLC.Model.IPageSwitchMethod modelPsm) {
			// ContainsValue accepts any value for a null or empty list. So the version is reset
			// only when the model lists versions and the current one is not among them.
			if (!ContainsValue(modelPsm.SupportedVersions, (uint)_version)) {
				_version = PsmVersion.NotAvailable;
			}
		}

		private void CheckMailboxVersion(DORSAVEL.XCT.BLC.Model.IPageSwitchMethod modelPsm) {
			if (_pageSwitching == EPageSwitching.Mailbox) {
				// With no method version, a mailbox version of 255 is replaced by the model's
				// first listed version; any other value is kept unchecked.
				if (_version == PsmVersion.NotAvailable) {
					bool definedInConfigurationBase = modelPsm.PageSwitchMailbox.SupportedVersions != null &&
					                                  modelPsm.PageSwitchMailbox.SupportedVersions.Length > 0;
					if ((_mailbox.Version == 255) && definedInConfigurationBase) {
						_mailbox.Version = modelPsm.PageSwitchMailbox.SupportedVersions[0];
					}
				}
				else if (!ContainsValue(modelPsm.PageSwitchMailbox.SupportedVersions, _mailbox.Version)) {
					ServiceProxy.Logging.AddResourceEntry("Text.PageSwitching.MailboxVersionNotSupported",
						DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning,
						_mailbox.Version, modelPsm.PageSwitchMailbox.SupportedVersions[0]);
					_mailbox.Version = modelPsm.PageSwitchMailbox.SupportedVersions[0];
				}
			}
		}

		private void CheckOmdVersion(DORSAVEL.XCT.BLC.Model.IPageSwitchMethod modelPsm) {
			// Skipped when the model has no OMD. Otherwise an unlisted version is logged as a
			// warning and replaced by the first supported one.
			if (!modelPsm.OMD.IsAvailable) return;

			if (!ContainsValue(modelPsm.OMD.SupportedVersions, _omd.Version)) {
				ServiceProxy.Logging.AddResourceEntry("Text.PageSwitching.OmdVersionNotSupported",
					DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning,
					_omd.Version, modelPsm.OMD.SupportedVersions[0]);
				_omd.Version = modelPsm.OMD.SupportedVersions[0];
			}
		}

		private void CheckOmdCid(DORSAVEL.XCT.BLC.Model.IPageSwitchMethod modelPsm) {
			// An OMD CID outside the supported list is replaced silently, without a log entry.
			if (!modelPsm.OMD.IsAvailable) return;

			if (!ContainsValue(modelPsm.OMD.SupportedCIDs, _omd.CID)) {
				_omd.CID = modelPsm.OMD.SupportedCIDs[0];
			}
		}

		private void CheckEbcCid(DORSAVEL.XCT.BLC.Model.IPageSwitchMethod modelPsm) {
			// Like the OMD CID, an unlisted EBC CID is replaced by the first supported one without
			// a log entry.
			if (!modelPsm.EBC.IsAvailable) return;

			if (!ContainsValue(modelPsm.EBC.SupportedCIDs, _ebc.CID)) {
				_ebc.CID = modelPsm.EBC.SupportedCIDs[0];
			}
		}

		private void CheckEbcVersion(DORSAVEL.XCT.BLC.Model.IPageSwitchMethod modelPsm) {
			// Follows the OMD version check: a warning is logged, then the first supported EBC
			// version is taken.
			if (!modelPsm.EBC.IsAvailable) return;

			if (!ContainsValue(modelPsm.EBC.SupportedVersions, _ebc.Version)) {
				ServiceProxy.Logging.AddResourceEntry("Text.PageSwitching.EbcVersionNotSupported",
					DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning,
					_ebc.Version, modelPsm.EBC.SupportedVersions[0]);
				_ebc.Version = modelPsm.EBC.SupportedVersions[0];
			}
		}

		/// <summary>
		/// A null or empty list counts as containing every value, so missing model data never
		/// forces a replacement. For example, ContainsValue(null, 5) is true, while
		/// ContainsValue({1, 2}, 5) is false.
		/// </summary>
		private bool ContainsValue(uint[] values, uint requestedValue) {
			if (values == null || values.Length == 0) {
				return true;
			}

			foreach (uint value in values) {
				if (value == requestedValue) {
					return true;
				}
			}

			return false;
		}

		private bool IsLertVersionActive(DORSAVEL.XCT.BLC.Model.LertVersions version) {
			// True when the version is in the parent calibration handles' active Lert versions;
			// the handles must be non-null.
			return _parent.CalibrationHandles.ActiveLertVersions.Contains(version);
		}
		#endregion
	}
}
