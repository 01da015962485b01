/*
 * Maps version strings to one comparable number and picks the newest usable AML version. The
 * choice depends on whether any of four feature toggles is on.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using QuaneRix.FeatureToggle;

namespace Dorsavel.ETKA2LHandler
{
    public static class AmlVersionConversion
    {
        public static uint ToNumber(AMLVersion version)
        {
            return ToNumber(version.ToString());
        }

        public static uint ToNumber(string version)
        {
            //find version group
            var matches = Regex.Matches(version, @"[0-9]+");
            // Collects each run of digits, for example "1.6.2" gives 1, 6 and 2.
            var versionGroup = matches.Cast<Match>().Select(m => m.Value).ToArray();

            //check that versionGroup has three groups
            if (versionGroup.Length == 3)
            {
                var major = uint.Parse(versionGroup[0]);
                var minor = uint.Parse(versionGroup[1]);
                var patch = uint.Parse(versionGroup[2]);
                // Packs the version as major·65536 + minor·256 + patch, so "1.6.2" becomes 67074.
                // A string without exactly three digit runs, such as "1.6", yields 0.
                return (major * 256 * 256) + (minor * 256) + patch;
            }
            return 0;
        }
        #region KERNCHECK-835 * Toggle Clean up methods
        public static AMLVersion GetNewestVersion()
        {
            FeatureToggle tMEtkSupport = new FeatureToggle("ETKSW_5366_MEtkSupport");
            FeatureToggle tMetkNonTraceSupport = new FeatureToggle("ETKSW_7730_MetkNonTraceSupport");
            FeatureToggle tMEtkNxpSupport = new FeatureToggle("ETKUS_4899_MEtkNxpSupport");
            FeatureToggle tMEtkIFXSupport = new FeatureToggle("ETKSW_7593_MEtkIFXSupport");

            var amlVersionEnum = Enum.GetValues(typeof(AMLVersion)).Cast<AMLVersion>().ToArray();

            //when any MEtk Feature is set, return latest version
            int amlVersionIndex = amlVersionEnum.Length - 2;
            if (!tMEtkSupport.Value &&
                !tMetkNonTraceSupport.Value &&
                !tMEtkNxpSupport.Value &&
                !tMEtkIFXSupport.Value)
                amlVersionIndex--;

            return amlVersionEnum[amlVersionIndex];
        }
        #endregion
    }
}
