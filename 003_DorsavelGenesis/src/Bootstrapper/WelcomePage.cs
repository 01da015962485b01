/*
 * Runs the wizard's welcome page, which shows a welcome image and one radio button per allowed
 * language. Initialize lays out the buttons for the languages LocaleManager allows and clicks the
 * button for the current locale when it is not already checked. Each button click raises
 * ChangeLocaleEvent with its ELocale and then rereads the selection label's text. The Load handler
 * replaces the built-in welcome image with one from WelcomeImageSource when that file exists.
 * Hovering over a button shows its localised language name in a tooltip, and a resumed setup skips
 * the page.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Logger;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    public class WelcomePage : InternalBasePage, IWizardPage, ILocaleSelector
    {
        /// <summary>
        /// Subscribers receive the locale picked by a radio button click, including the click that
        /// Initialize performs.
        /// </summary>
        public event EventHandler<LocaleEventArgs> ChangeLocaleEvent;

        public WelcomePage()
        {
            InitializeComponent();

            LocaleManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(WelcomePage));
        }

        [SuppressMessage("Gendarme.Rules.Design", "ConsiderConvertingMethodToPropertyRule", Justification = "implements external API, which is not supposed to change")]
        public string GetMainHeadline()
        {
            return MainHeadlineText;
        }
        [SuppressMessage("Gendarme.Rules.Design", "ConsiderConvertingMethodToPropertyRule", Justification = "implements external API, which is not supposed to change")]
        public string GetSubHeadline()
        {
            return SubHeadlineText;
        }

        /// <summary>
        /// Install and Update both use the welcome key. Any other mode passes the base class's
        /// value through GetLocalisedString as the key.
        /// </summary>
        protected override string MainHeadlineText
        {
            get
            {
                string retVal = string.Empty;

                if (GlobalVariables.OperationMode == EOperationMode.Install)
                {
                    retVal = "MainHeadlineWelcome.Text";
                }
                else if (GlobalVariables.OperationMode == EOperationMode.Update)
                {
                    retVal = "MainHeadlineWelcome.Text";
                }
                else
                {
                    retVal = base.MainHeadlineText;
                }

                return GetLocalisedString(retVal);
            }
        }

        /// <summary>
        /// Follows the same mode rule as MainHeadlineText, using the sub-headline key.
        /// </summary>
        protected override string SubHeadlineText
        {
            get
            {
                string retVal = string.Empty;

                if (GlobalVariables.OperationMode == EOperationMode.Install)
                {
                    retVal = "SubHeadlineWelcome.Text";
                }
                else if (GlobalVariables.OperationMode == EOperationMode.Update)
                {
                    retVal = "SubHeadlineWelcome.Text";
                }
                else
                {
                    retVal = base.SubHeadlineText;
                }

                return GetLocalisedString(retVal);
            }
        }

        /// <summary>
        /// The welcome page is the first step, so Back is disabled and only Next and Cancel are
        /// offered.
        /// </summary>
        public ContainerPageSettings ContainerPageSettings
        {
            get
            {
                return new ContainerPageSettings
                {
                    EnablePreviousPageButton = false,
                    EnableNextPageButton = true,
                    EnableCancelButton = true,
                };
            }
        }

        /// <summary>
        /// Every button for an allowed language is made visible and placed one step to the right of
        /// the previous one on the English button's row, using a step of 48 pixels scaled by DPI.
        /// Any language that is not German, French, Japanese or Chinese falls through to the
        /// English button.
        /// </summary>
        private void DisableNotSupportedLanguages()
        {
            // Counts loop iterations rather than distinct buttons, so a repeated or unmapped
            // language adds to the count as well.
            var countOfSupportedLanguages = 0;
            locationXStartDifference = (int)(48 * CalculateDPIFactor());
            locationXStart = radioButton_en.Location.X;
            locationYStart = radioButton_en.Location.Y;
            RadioButton currentLanguageRadioButton = null;

            foreach (var language in LocaleManager.AllowedLanguages)
            {
                RadioButton currentRadioButton = null;
                switch (language)
                {
                    case ELocale.de_DE:
                        currentRadioButton = radioButton_de;
                        if (LocaleManager.CurrentLocale == ELocale.de_DE)
                        {
                            currentLanguageRadioButton = radioButton_de;
                        }
                        break;
                    case ELocale.fr_FR:
                        currentRadioButton = radioButton_fr;
                        if (LocaleManager.CurrentLocale == ELocale.fr_FR)
                        {
                            currentLanguageRadioButton = radioButton_fr;
                        }
                        break;
                    case ELocale.ja_JP:
                        currentRadioButton = radioButton_ja;
                        if (LocaleManager.CurrentLocale == ELocale.ja_JP)
                        {
                            currentLanguageRadioButton = radioButton_ja;
                        }
                        break;
                    case ELocale.zh_Hans:
                        currentRadioButton = radioButton_zh_Hans;
                        if (LocaleManager.CurrentLocale == ELocale.zh_Hans)
                        {
                            currentLanguageRadioButton = radioButton_zh_Hans;
                        }
                        break;
                    default:
                        currentRadioButton = radioButton_en;
                        if (LocaleManager.CurrentLocale == ELocale.en_US)
                        {
                            currentLanguageRadioButton = radioButton_en;
                        }
                        break;
                }

                // Increment the counter of supported languages.
                countOfSupportedLanguages += 1;

                currentRadioButton.Visible = true;
                // Moves the cursor before it returns, so the first button lands one step to the
                // right of the English button's original X. With a start X of 20 and a step of 48,
                // the first button is at 68 and the second at 116.
                currentRadioButton.Location = CalculatenNewLocation();
            }

            // If a radiogroup button has just been updated but not checked,
            // perform a mouse click operation on the radio button.
            if ((currentLanguageRadioButton != null) && (!currentLanguageRadioButton.Checked))
            {
                // PerformClick runs the button's Click handler, which raises ChangeLocaleEvent for
                // the current locale and refreshes the label.
                currentLanguageRadioButton.PerformClick();
            }

            // If there's just one language in the supported languages, hide
            // the Label and the English RadioButton.
            if (countOfSupportedLanguages == 1)
            {
                this.mLabelLanguageSelection.Visible = false;
                this.radioButton_en.Visible = false;
            }
        }

        /// <summary>
        /// Divides the horizontal DPI by the 96 DPI baseline. For example, 144 DPI gives 1.5, which
        /// makes the button step 72 pixels. A factor close to zero falls back to 1, so the step
        /// never collapses to 0.
        /// </summary>
        private double CalculateDPIFactor()
        {
            double factor = 1;

            using (Graphics graphics = this.CreateGraphics())
            {
                factor = graphics.DpiX / 96.0;
            }

            if (Math.Abs(factor) < 0.0001)
            {
                factor = 1;
            }

            return factor;
        }

        /// <summary>
        /// Advances the shared X cursor, which DisableNotSupportedLanguages sets first, and keeps
        /// the Y from the English button.
        /// </summary>
        private Point CalculatenNewLocation()
        {
            this.locationXStart += this.locationXStartDifference;
            return new Point(locationXStart, locationYStart);
        }

        private void BtDE_Click(object sender, EventArgs e)
        {
            RaiseChangeLocaleEvent(ELocale.de_DE);
        }

        private void BtEN_Click(object sender, EventArgs e)
        {
            RaiseChangeLocaleEvent(ELocale.en_US);
        }

        /// <summary>
        /// The label is read again after the subscribers run, so a locale change made by a handler
        /// shows up in its translation.
        /// </summary>
        private void RaiseChangeLocaleEvent(ELocale locale)
        {
            if (ChangeLocaleEvent != null)
            {
                ChangeLocaleEvent(this, new LocaleEventArgs(locale));
            }

            mLabelLanguageSelection.Text = SelectionString;
        }

        public override void Initialize()
        {
            DisableNotSupportedLanguages();
        }

        public override void Apply()
        {
        }

        /// <summary>
        /// Read after each locale change, so it returns LocaleManager's current translation of the
        /// key.
        /// </summary>
        public string SelectionString
        {
            get { return LocaleManager.GetBestTranslation("LanguageSelection.Text"); }
        }

        private void BtFr_Click(object sender, EventArgs e)
        {
            RaiseChangeLocaleEvent(ELocale.fr_FR);
        }

        private void BtJp_Click(object sender, EventArgs e)
        {
            RaiseChangeLocaleEvent(ELocale.ja_JP);
        }

        private void BtZn_Click(object sender, EventArgs e)
        {
            RaiseChangeLocaleEvent(ELocale.zh_Hans);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        private void WelcomePage_Load(object sender, EventArgs e)
        {
            // load welcome image
            if (!string.IsNullOrEmpty(InternalGlobalVariables.WelcomeImageSource))
            {
                if (System.IO.File.Exists(InternalGlobalVariables.WelcomeImageSource))
                {
                    try
                    {
                        LogWriter.WriteLogInfo("Welcome image loaded from the path " + InternalGlobalVariables.WelcomeImageSource);
                        pictureBox1.Load(InternalGlobalVariables.WelcomeImageSource);
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLogWarning(("Failed to load Welcome Image: '" + InternalGlobalVariables.WelcomeImageSource + "'. Using default."), ex);
                    }
                }
                else
                {
                    LogWriter.WriteLogInfo("Can't find welcome Image! (" + InternalGlobalVariables.WelcomeImageSource + ")");
                }
            }
        }

        /// <summary>
        /// Maps the control's Name to a language key. A name not in the list leaves the key empty.
        /// RemoveAll clears the previous tooltip before the new one appears at offset (20, 20) for
        /// 2000 ms.
        /// </summary>
        private void RadioButton_MouseHover(object sender, EventArgs e)
        {
            RadioButton currentRadioButton = sender as RadioButton;
            if (currentRadioButton != null)
            {
                string text = string.Empty;

                switch (currentRadioButton.Name)
                {
                    case "radioButton_en":
                        text = "EnglishLanguage.Text";
                        break;
                    case "radioButton_de":
                        text = "GermanLanguage.Text";
                        break;
                    case "radioButton_fr":
                        text = "FrenchLanguage.Text";
                        break;
                    case "radioButton_ja":
                        text = "JapaneseLanguage.Text";
                        break;
                    case "radioButton_zh_Hans":
                        text = "ChineseLanguage.Text";
                        break;
                }

                mButton_Tooltip.RemoveAll();
                mButton_Tooltip.Show(GetLocalisedString(text), currentRadioButton, new System.Drawing.Point(20, 20), 2000);
            }
        }

        public override bool CanSkip
        {
            get
            {
                // A resumed setup always skips this page. Otherwise the base class decides.
                if (GlobalVariables.HasSetupResumed)
                {
                    LogWriter.WriteLogInfo("Skipping Welcome page in Resume");
                    return true;
                }

                return base.CanSkip;
            }
        }

        /// <summary>
        /// Layout cursor for the language buttons: the step in pixels and the current X and Y
        /// position, reset by each DisableNotSupportedLanguages call.
        /// </summary>
        private int locationXStartDifference;
        private int locationXStart;
        private int locationYStart;

        private IContainer components;
        private Label mLabelLanguageSelection;
        private PictureBox pictureBox1;
        private ToolTip mButton_Tooltip;
        private RadioButton radioButton_en;
        private RadioButton radioButton_de;
        private RadioButton radioButton_fr;
        private RadioButton radioButton_ja;
        private RadioButton radioButton_zh_Hans;

        /// <summary>
        /// Disposes the component container, which owns the tooltip, when disposal comes from
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the image, tooltip, label and five flag radio buttons. It connects each button's
        /// Click handler to its locale and all buttons to the shared hover handler, and hooks Load
        /// up to swap in the custom image.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WelcomePage));
            this.pictureBox1 = new PictureBox();
            this.mButton_Tooltip = new ToolTip(this.components);
            this.mLabelLanguageSelection = new Label();
            this.radioButton_en = new RadioButton();
            this.radioButton_de = new RadioButton();
            this.radioButton_fr = new RadioButton();
            this.radioButton_ja = new RadioButton();
            this.radioButton_zh_Hans = new RadioButton();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Properties.Resources.DORSAVEL_Welcome;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // mLabelLanguageSelection
            // 
            resources.ApplyResources(this.mLabelLanguageSelection, "mLabelLanguageSelection");
            this.mLabelLanguageSelection.Name = "mLabelLanguageSelection";
            // 
            // radioButton_en
            // 
            resources.ApplyResources(this.radioButton_en, "radioButton_en");
            this.radioButton_en.Image = Properties.Resources.flag_usa_shadow;
            this.radioButton_en.Name = "radioButton_en";
            this.radioButton_en.TabStop = true;
            this.radioButton_en.UseVisualStyleBackColor = true;
            this.radioButton_en.Click += new EventHandler(this.BtEN_Click);
            this.radioButton_en.MouseHover += new EventHandler(this.RadioButton_MouseHover);
            // 
            // radioButton_de
            // 
            resources.ApplyResources(this.radioButton_de, "radioButton_de");
            this.radioButton_de.Image = Properties.Resources.flag_germany_shadow;
            this.radioButton_de.Name = "radioButton_de";
            this.radioButton_de.TabStop = true;
            this.radioButton_de.UseVisualStyleBackColor = true;
            this.radioButton_de.Click += new EventHandler(this.BtDE_Click);
            this.radioButton_de.MouseHover += new EventHandler(this.RadioButton_MouseHover);
            // 
            // radioButton_fr
            // 
            resources.ApplyResources(this.radioButton_fr, "radioButton_fr");
            this.radioButton_fr.Image = Properties.Resources.flag_france_shadow;
            this.radioButton_fr.Name = "radioButton_fr";
            this.radioButton_fr.TabStop = true;
            this.radioButton_fr.UseVisualStyleBackColor = true;
            this.radioButton_fr.Click += new EventHandler(this.BtFr_Click);
            this.radioButton_fr.MouseHover += new EventHandler(this.RadioButton_MouseHover);
            // 
            // radioButton_ja
            // 
            resources.ApplyResources(this.radioButton_ja, "radioButton_ja");
            this.radioButton_ja.Image = Properties.Resources.flag_japan_shadow;
            this.radioButton_ja.Name = "radioButton_ja";
            this.radioButton_ja.TabStop = true;
            this.radioButton_ja.UseVisualStyleBackColor = true;
            this.radioButton_ja.Click += new EventHandler(this.BtJp_Click);
            this.radioButton_ja.MouseHover += new EventHandler(this.RadioButton_MouseHover);
            // 
            // radioButton_zh_Hans
            // 
            resources.ApplyResources(this.radioButton_zh_Hans, "radioButton_zh_Hans");
            this.radioButton_zh_Hans.Image = Properties.Resources.flag_china_shadow;
            this.radioButton_zh_Hans.Name = "radioButton_zh_Hans";
            this.radioButton_zh_Hans.TabStop = true;
            this.radioButton_zh_Hans.UseVisualStyleBackColor = true;
            this.radioButton_zh_Hans.Click += new EventHandler(this.BtZn_Click);
            this.radioButton_zh_Hans.MouseHover += new EventHandler(this.RadioButton_MouseHover);
            // 
            // WelcomePage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.radioButton_zh_Hans);
            this.Controls.Add(this.radioButton_ja);
            this.Controls.Add(this.radioButton_fr);
            this.Controls.Add(this.radioButton_de);
            this.Controls.Add(this.radioButton_en);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.mLabelLanguageSelection);
            this.Name = "WelcomePage";
            this.Load += new EventHandler(this.WelcomePage_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
