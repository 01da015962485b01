using System.Globalization;
using System.Windows.Forms;
using DORSAVEL.StandardDialogs;
using FunctionLibrary;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.GAL.SyncFusionUI;

namespace DORSAVEL.XCT
{
  /// <summary>
  /// Specification of <see cref="ShowDisclaimerCmd"/>;
  /// 
  /// See Apendix A, SoftwareUnitDesignDocument_XCT_Framework, ShowDisclaimerCmd
  /// </summary>
  public class ShowDisclaimerCmd : IMenuCommand
  {
    #region Public Methods

    /// <summary>
    /// Specification of OnUpdateUI;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, ShowDisclaimerCmd.OnUpdateUI
    /// </summary>
    public void OnUpdateUI(Solrolin.Framework.Core.GAL.IMenuItemContext context)
    {
      // The command is always enabled; nothing is checked before the disclaimer can be shown.
      context.Enabled = true;
    }

    /// <summary>
    /// Specification of Run;
    /// 
    /// See Appendix A, SoftwareUnitDesignDocument_XCT_Framework, ShowDisclaimerCmd.Run
    /// </summary>
    public void Run()
    {
      IDisclaimerDialog disclaimer = new DisclaimerDialog();
      string language = DorsavelGeneralDll.GetApplicationLanguage();
      CultureInfo culture = DorsavelGeneralDll.TranslateLanguage(language);
      // Matching uses exact culture names, so both German variants map to German, and any other
      // name, such as neutral "de" or "fr-CA", falls back to English.
      if(culture.Name == "de-DE" || culture.Name == "de-CH") {
        disclaimer.Language = ELanguageType.German;
      }
      else if(culture.Name == "fr-FR") {
        disclaimer.Language = ELanguageType.French;
      }
      else if(culture.Name == "ja-JP") {
        disclaimer.Language = ELanguageType.Japanese;
      }
      else if(culture.Name == "zh-CN") {
        disclaimer.Language = ELanguageType.Chinese;
      }
      else {
        // Default
        disclaimer.Language = ELanguageType.English;
      }
      // Language and dialog type are both set before ShowDialog, so the dialog opens with them.
      disclaimer.DialogType = EApplicationDialogType.DORSAVEL;
      disclaimer.ShowDialog();
    }
    #endregion
  } // End of class ShowDisclaimerCmd
}
