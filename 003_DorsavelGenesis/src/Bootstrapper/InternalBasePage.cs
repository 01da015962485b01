namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Forms;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    /// <summary>
    /// Base part of a wizard page
    /// </summary>
    public class InternalBasePage : UserControl
    {
        /// <summary>
        /// The Global Variables used for page implementation.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "used in class hierarchy only to access object instead of interfaces.")]
        internal GlobalVariables InternalGlobalVariables;
        private IBootstrapperConfiguration internalBootstrapperConfiguration;
        /// <summary>
        /// Rotation position and time of the last shown message, both kept by
        /// UpdateProgressMessage.
        /// </summary>
        private int localMessageIndex;
        private DateTime localTimeOfLastCall;

        /// <summary>
        /// The locale manager instance implementation.
        /// </summary>
        /// <value></value>
        internal ILocaleManager LocaleManager { get; set; }

        /// <summary>
        /// Gets the main headline text for the main page.
        /// </summary>
        /// <value>
        /// The main headline text for the main page.
        /// </value>
        protected virtual string MainHeadlineText
        {
            get
            {
                // Returns a readable description rather than a locale id, for example "No main
                // head line for:Maintenance (Repair mode)". With action None the suffix is left
                // out.
                string description = "No main head line for:" + this.GlobalVariables.OperationMode.ToString();
                if (this.GlobalVariables.OperationMode == EOperationMode.Maintenance && this.GlobalVariables.MaintenanceModeAction != EMaintenanceModeAction.None)
                {
                    description += " (" + this.GlobalVariables.MaintenanceModeAction.ToString() + " mode)";
                }

                return description;
            }
        }

        /// <summary>
        /// Gets the sub headline text.
        /// </summary>
        /// <value>
        /// The sub headline text.
        /// </value>
        protected virtual string SubHeadlineText
        {
            get
            {
                string description = "No sub head line for:" + this.GlobalVariables.OperationMode.ToString();
                if (this.GlobalVariables.OperationMode == EOperationMode.Maintenance && this.GlobalVariables.MaintenanceModeAction != EMaintenanceModeAction.None)
                {
                    description += " (" + this.GlobalVariables.MaintenanceModeAction.ToString() + " mode)";
                }

                return description;
            }
        }

        /// <summary>
        /// Any exception, including one from an unset LocaleManager, makes the trimmed id itself
        /// the result, so a failed lookup shows its key.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Do no see any error here.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        protected string GetLocalisedString(string id)
        {
            try
            {
                return this.LocaleManager.GetBestTranslation(id).Trim();
            }
            catch (Exception)
            {
                return id.Trim();
            }
        }

        /// <summary>
        /// Gets the main headline text for the view.
        /// </summary>
        /// <returns>Main headline text</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "implements external API, which is not supposed to change")]
        public virtual string GetMainHeadline()
        {
            return this.MainHeadlineText;
        }

        /// <summary>
        /// Gets the sub headline text for the view.
        /// </summary>
        /// <returns>Sub headline text</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "implements external API, which is not supposed to change")]
        public virtual string GetSubHeadline()
        {
            return this.SubHeadlineText;
        }

        /// <summary>
        /// Saves the current content of this instance.
        /// </summary>
        public virtual void Apply()
        {
            // Dummy implementation. To be overwritten by derivates.
        }

        /// <summary>
        /// Gets the value of the Skippable property. If the page is skippable pass thru mode is
        /// used to collect variables without displaying the page itself.
        /// </summary>
        /// <value>Skippable flag.</value>
        public virtual bool CanSkip
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the page is mandatory. This means it cannot be skipped.
        /// </summary>
        /// <value>True if the page cannot be skipped.</value>
        public virtual bool IsMandatoryPage
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the global variables.
        /// </summary>
        /// <value>The global variables.</value>
        public IGlobalVariables GlobalVariables
        {
            get
            {
                return this.InternalGlobalVariables;
            }

            set
            {
                // The value must be a GlobalVariables instance or null; any other IGlobalVariables
                // implementation throws InvalidCastException.
                this.InternalGlobalVariables = (GlobalVariables)value;
            }
        }

        /// <summary>
        /// Gets or sets the bootstrapper configuration.
        /// </summary>
        /// <value>The bootstrapper configuration.</value>
        public IBootstrapperConfiguration BootstrapperConfiguration
        {
            get
            {
                return this.internalBootstrapperConfiguration;
            }

            set
            {
                this.internalBootstrapperConfiguration = value;
            }
        }

        /// <summary>
        /// Inits as page.
        /// </summary>
        public virtual void Initialize()
        {
            // This implementation is empty. Classes derived will implement the method respectively.
        }

        /// <summary>
        /// Occurs when the page shall be changed for based on this event handler.
        /// </summary>
        public virtual event EventHandler ContainerPageChangeEvent;

        /// <summary>
        /// Occurs when the next page shall be prepared (actually the wizard page after the current one).
        /// In case handler for this event will be used then PrepareOutValidate event will not be called
        /// anymore and usably should be passed by as well.
        /// </summary>
        public virtual event EventHandler NextPageEvent;

        /// <summary>
        /// Updates the package processing progress message.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="localTimerMessages">The local timer messages.</param>
        internal virtual void UpdateProgressMessage(string packageName, Label label, EOperationMode operationMode, List<string> localTimerMessages)
        {
            // Calls within 900 ms of the last shown message are ignored and do not advance the
            // rotation. localTimeOfLastCall starts at DateTime.MinValue, so the first call always
            // passes. A null or empty list shows nothing.
            DateTime current = DateTime.Now;

            // The current time is stored to avoid runtime error because of high loops.
            if ((current - this.localTimeOfLastCall).TotalMilliseconds <= 900 || localTimerMessages == null || localTimerMessages.Count == 0)
            {
                return;
            }

            // Rotates through the list: with five messages, successive shown calls use indices 0,
            // 1, 2, 3, 4, 0, 1. Only indices 0 to 2 are used as format strings, with the package
            // name as {0}. Later entries are shown as they are, so braces in them are not
            // interpreted.
            int index = this.localMessageIndex % localTimerMessages.Count;
            if (index >= 0 && index <= 2)
            {
#pragma warning disable S4070
                this.UpdateProgress(label, string.Format(CultureInfo.CurrentCulture, localTimerMessages[index], packageName));
            }
            else
            {
                this.UpdateProgress(label, localTimerMessages[index]);
            }

            // The index and time advance only when a message was actually shown.
            this.localMessageIndex++;
            this.localTimeOfLastCall = current;
        }

        private delegate void SafeUpdateProgressMessageDelegate(Label label, string text);

        /// <summary>
        /// Off the UI thread, the update is queued with BeginInvoke. A null label is ignored.
        /// </summary>
        private void UpdateProgress(Label label, string text)
        {
            if (this.InvokeRequired)
            {
#pragma warning disable SA1009 // Work-Around to avoid ambiguity between System.Delegate on MethodInvoker.
                SafeUpdateProgressMessageDelegate method = new SafeUpdateProgressMessageDelegate(this.UpdateProgress);
                this.BeginInvoke(method, new object[] { label, text });
#pragma warning restore SA1009
            }
            else
            {
                if (label != null)
                {
                    label.Text = text;
                }
            }
        }

        /// <summary>
        /// This method will be called by Navigation Handler base on PageChange event
        /// for each in reversed order started with last page. Each page should call PageChagne event in its
        /// dedicated EventHandler so potential pages which need more pages to be refreshed can do it.
        /// Potential PageChange event chain order is from last page to first in current design.
        /// </summary>
        public virtual void RefreshPage()
        {
            this.ContainerPageChangeEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
