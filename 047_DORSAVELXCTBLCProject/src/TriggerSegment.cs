/*
 * Keeps the trigger segment base address of a project, copies it to and from the TP_BLOB section
 * of ETK_XETK_DATA, and checks its alignment. Setting BaseAddress marks the modification
 * controller as modified, and the handler wired in the constructor then reruns CheckPlausibility.
 * Populate writes the field directly, so loading raises no modification and no check. The check
 * asks the parent ProjectData about alignment, stores any message in BaseAddressError, logs it and
 * raises AfterPlausibilityCheckFailed.
 */
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
	/// <summary>
	/// Standard implementation of ITriggerSegment interface.
	/// </summary>
	public class TriggerSegment : Modifiable, ITriggerSegment
	{
		private ulong baseAddress;
		private string baseAddressError;
		ProjectData parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerSegment"/> class.
        /// </summary>
		public TriggerSegment(ProjectData parent)
		{
			this.parent = parent;
			this.ModificationController.Owner = this;
			this.ModificationController.Parent = parent;
			baseAddressError = null;
			baseAddress = 0;
			this.ModificationController.OnModifiedEventHandler += new ModificationEventHandler(OnModified);
		}

		
		private void OnModified(IModifiable sender, IModificationEventArgs e)
		{
			CheckPlausibility();
		}

		/// <summary>
		/// Gets or sets the baseaddress of the ETK.
		/// </summary>
		/// <value>The base address.</value>
		public ulong BaseAddress
		{
			get
			{
				return baseAddress;
			}
			set
			{
				// Only a real change flags the segment as modified, so assigning the same value
				// starts no plausibility check.
				if (baseAddress != value)
				{
					baseAddress = value;
					this.ModificationController.Modified = true;
				}
			}
		}

		public string BaseAddressError
		{
			get
			{
				return baseAddressError;
			}
		}

		public void CheckPlausibility()
		{
			// While checks are suppressed, the previous BaseAddressError is left as it was.
			if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
				return;

			using (new CategoryManager(Categories.DeviceAndTrigger))
			{
				// Clearing first means a passing check leaves BaseAddressError null instead of
				// keeping an older message.
				baseAddressError = null;

				uint alignment;
				if (!parent.IsBaseAddressWellAligned(baseAddress, out alignment)) 
				{
					// The alignment reported by the parent is shown in hex, so 16 appears as "10".
					baseAddressError =  string.Format(ServiceProxy.ResourceService.LoadString("Text.TriggerSegment.BaseAddress.NotAligned"),alignment.ToString("X"));
				}

				if(!string.IsNullOrEmpty(baseAddressError))
				{
					ServiceProxy.Logging.AddEntry(baseAddressError, LoggingLevel.Error);
					if (AfterPlausibilityCheckFailed != null)
					{
						AfterPlausibilityCheckFailed();
					}
				}
			}

		}

		public void ExtractData(ETK_XETK_DATA ohiData)
		{
            // Missing containers are created so extraction also works on empty data.
            if (ohiData.TP_BLOB == null)
              ohiData.TP_BLOB = new TP_BLOB();

            if (ohiData.TP_BLOB.TRIGGER_SEGMENT_BASE == null)
              ohiData.TP_BLOB.TRIGGER_SEGMENT_BASE = new TP_BLOBTRIGGER_SEGMENT_BASE();

            var xpcTriggerBase = ohiData.TP_BLOB.TRIGGER_SEGMENT_BASE;

			xpcTriggerBase.ADDRESS = this.baseAddress;
		}

		public void Populate(ETK_XETK_DATA ohiData)
		{
			// Without stored data the address resets to 0 rather than keeping the old value.
			if (ohiData.TP_BLOB != null && ohiData.TP_BLOB.TRIGGER_SEGMENT_BASE != null)
				baseAddress = ohiData.TP_BLOB.TRIGGER_SEGMENT_BASE.ADDRESS;
			else
				baseAddress = 0;
		}

		/// <summary>
		/// Event that is raised after the baseAddress plausibility check failed 
		/// </summary>
		public event VoidEventHandler AfterPlausibilityCheckFailed;
	}
}
