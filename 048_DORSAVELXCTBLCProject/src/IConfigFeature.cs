/*
 * Describes one key/value config feature, with enable and logical flags, validity, a disabling
 * feature and a change event.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public interface IConfigFeature
   {
      string Key { get; set; }
      string Value { get; set; }
      bool Enabled { get; set; }
      IConfigFeature DisablingConfigFeature { get; set; }
      bool Logical { get; set; }
      bool Valid { get; set; }
      string ValidValue { get; set; }

      event ConfigFeatureEventHandler AfterValueChanged;
      /// <summary>
      /// GetCopy returns a feature separate from this one.
      /// </summary>
      IConfigFeature GetCopy();
   }
}
