/*
 * Holds persisted application preference flags; Close ends use of the settings.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public interface IApplicationSettings
   {
      bool ExportTDMforXCP { get; set; }
      bool ShowDisclaimer { get; set; }
      bool LogUnknownConfigFeatures { get; set; }
      bool DisplayDynamicDownloadWarning { get; set; }

      void Close();
   }
}
