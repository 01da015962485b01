/*
 * Holds the synchronized DMA STIM bypass settings of a project: a selection flag, a version and a
 * mailbox address, with check messages stored under the MAILBOX_ADDRESS key. Defaults come from
 * the first configuration whose model offers this bypass method. Populate loads the settings from
 * the ETK_XETK_DATA structure and ExtractData writes them back. Setters that change a value rerun
 * the checks and mark the modification controller.
 */
using System;
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;
using DORSAVEL.XCT.ASC.Logging;
using System.Diagnostics.Contracts;

namespace DORSAVEL.XCT.BLC.Project
{
	public class SynchronizedDmaStim : ISynchronizedDmaStim
	{
		const string _MAILBOX_ADDRESS_KEY = "MAILBOX_ADDRESS";

		/// <summary>
		/// Used only to reach the project and its configurations.
		/// </summary>
		ProjectData parent;
		ulong mailboxAddress;
		bool selected;
		ulong version;
		/// <summary>
		/// Valid is true exactly when this holds no message.
		/// </summary>
		Dictionary<string, string> errorMessages = new Dictionary<string, string>();
		private readonly ModificationController modificationController;

		public SynchronizedDmaStim(ProjectData project)
		{
			parent = project;
			mailboxAddress = 0;

			selected = false;
			version = 1;

			modificationController = new ModificationController();
			modificationController.Owner = this;

			// Runs after the modification controller exists, because SetToDefault(IConfiguration)
			// marks it modified when the mailbox default differs from the starting value here.
			SetToDefault();
		}

		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				if (selected != value)
				{
					selected = value;
					// The check runs before the modified flag is set; Activated is raised only
					// when the method gets switched on, never when it is switched off.
					PlausibilityChecks();
					modificationController.Modified = true;

					if (selected && Activated != null)
						Activated(this);
				}
			}
		}

		public ulong Version
		{
			get
			{
				return version;
			}
			set
			{
				if (version != value)
				{
					version = value;
					modificationController.Modified = true;
				}
			}
		}

		public IDictionary<string, string> ErrorMessages
		{
			get
			{
				return errorMessages;
			}
		}

		public bool Valid
		{
			get
			{
				// Reflects the last check that ran; while checks are suppressed, old messages
				// stay.
				return errorMessages.Count == 0;
			}
		}

		/// <inheritdoc/>
		public void Populate(ETK_XETK_DATA dataModel)
		{
			// Fields are assigned directly, so loading neither marks the object modified nor
			// raises Activated; without the section the current values stay.
			if (dataModel.BYPASS_METHODS != null && dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM != null)
			{
				version = dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM.VERSION;
				// Only the stored value 1 counts as selected; any other value means not selected.
				selected = dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM.SELECTED == 1;
				mailboxAddress = dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM.MAILBOX_ADDRESS;
				PlausibilityChecks();
			}
		}

		/// <inheritdoc/>
		public void ExtractData(ETK_XETK_DATA dataModel)
		{
			IProject project = parent.Project;
			bool save = false;
			// Nothing is written unless at least one configuration's model offers the method;
			// otherwise dataModel is left untouched.
			foreach (IConfiguration configuration in project.Configurations)
			{
				IModelData m = configuration.ModelData;
				if (m != null && m.VisualParameters.BypassMethods.SynchronizedDmaStim.IsAvailable)
				{
					save = true;
					break;
				}
			}

			if (!save)
				return;

			// Missing containers are created before the values are written.
			if (dataModel.BYPASS_METHODS == null)
				dataModel.BYPASS_METHODS = new ETK_XETK_DATABYPASS_METHODS();

			if (dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM == null)
				dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM = new ETK_XETK_DATABYPASS_METHODSSYNCHRONIZED_DMA_STIM();

			dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM.VERSION = version;
			dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM.SELECTED = (selected) ? 1U : 0U;
			dataModel.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM.MAILBOX_ADDRESS = mailboxAddress;
		}

		/// <inheritdoc/>
		public void SetToDefault()
		{
			// Holds the first configuration that offers the method; if there is none, nothing is
			// reset.
			IConfiguration project = null;

			if (parent != null && parent.Project != null && parent.Project.Configurations != null)
			{
				foreach (var configuration in parent.Project.Configurations)
				{
					var m = configuration.ModelData;
					if (m != null && m.VisualParameters.BypassMethods.SynchronizedDmaStim.IsAvailable)
					{
						project = configuration;
						break;
					}
				}

				if (project != null)
				{
					SetToDefault(project);
				}
			}
		}

		/// <inheritdoc/>
		public void SetToDefault(IConfiguration configuration)
		{
			IModelData m = configuration.ModelData;
			if (m == null || !m.VisualParameters.BypassMethods.SynchronizedDmaStim.IsAvailable)
				return;

			bool result = false;

			// Resetting deselects the method and applies the model's default mailbox; the modified
			// flag is set only if one of them changed, and Activated is not raised.
			if (selected)
			{
				selected = false;
				result = true;
			}

			if (mailboxAddress != m.VisualParameters.BypassMethods.SynchronizedDmaStim.MailboxAddressDefault)
			{
				mailboxAddress = m.VisualParameters.BypassMethods.SynchronizedDmaStim.MailboxAddressDefault;
				result = true;
			}

			// The checks run even when nothing changed.
			PlausibilityChecks();

			if (result)
				modificationController.Modified = true;
		}

		#region IConcreteBypassMethod Members

		public event ConcreteBypassHandler Activated;

		#endregion

		#region ISynchronizedDmaStim Members
		public string MAILBOX_ADDRESS_KEY
		{
			get
			{
				return _MAILBOX_ADDRESS_KEY;
			}
		}

		public ulong MailboxAddress
		{
			get
			{
				return mailboxAddress;
			}
			set
			{
				if (mailboxAddress != value)
				{
					mailboxAddress = value;
					PlausibilityChecks();
					modificationController.Modified = true;
				}
			}
		}
		#endregion

		#region IModifiable Members

		public IModificationController ModificationController
		{
			get
			{
				return modificationController;
			}
		}

		#endregion

		private void PlausibilityChecks()
		{
			if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
			{
				return;
			}

			// Cleared first, so an unselected method ends with no message and is Valid.
			errorMessages.Clear();

			string message = null;
			if (selected)
			{
				if (mailboxAddress == 0)
				{
					// The address is shown padded to eight hex digits, for example "0x00000000".
					message = string.Format(ServiceProxy.ResourceService.LoadString("Text.SyncDmaStim.MailboxInvalid"), ServiceProxy.GetHexString(mailboxAddress));
					errorMessages.Add(_MAILBOX_ADDRESS_KEY, message);
					ServiceProxy.Logging.AddEntry(message, LoggingLevel.Default);
					// Returning here keeps the second Add from running with the same key, which
					// Dictionary.Add would reject.
					return;
				}

				// The mailbox must be 4-byte aligned: 0x1004 passes, while 0x1002 leaves remainder
				// 2 and is reported.
				if (mailboxAddress % 4 != 0)
				{
					message = string.Format(ServiceProxy.ResourceService.LoadString("Text.SyncDmaStim.MailboxNotAligned"), ServiceProxy.GetHexString(mailboxAddress));
					errorMessages.Add(_MAILBOX_ADDRESS_KEY, message);
					ServiceProxy.Logging.AddEntry(message, LoggingLevel.Default);
				}
			}
		}
	}
}
