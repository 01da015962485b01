/*
 * Declares callbacks for value changes of a single config feature and of a feature list. Also
 * names the kinds of difference between two feature sets.
 */
using System;

using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void ConfigFeatureEventHandler(IConfigFeature sender, EventArgs e);
   public delegate void ConfigFeatureListEventHandler(IConfigFeatures sender);

   public enum ConfigFeatureDifferenceType
   {
      None,
      DifferentModels,
      Normal,
      Extended,
      /// <summary>
      /// These upper-case names are aliases with the same values 0 to 3 as the members above.
      /// </summary>
      BASIC = Normal,
      EXTENDED = Extended,
      MODEL_NAME = DifferentModels,
      NONE = None,
   }
}
