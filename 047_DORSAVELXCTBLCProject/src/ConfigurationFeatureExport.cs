/*
 * Decides which configuration features may be exported by checking their values against groups of
 * export conditions. ConfigurationFeatureExportCheck builds one group check per condition group.
 * Each group check pairs every feature with the condition of the same key and evaluates that pair
 * once. A feature is exported only if every group lets it through. All results are computed in the
 * constructors, so later changes to feature values are not seen.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using System.Collections.Generic;
    using DORSAVEL.XCT.BLC.Model;

    #region Helper classes

    internal class ConfigFeatureExportCheck
    {
        private IExportCondition exportCondition;
        private string actualValue;

        private bool exp;

        public bool Export => this.exp;

        public ConfigFeatureExportCheck(IExportCondition ec, string value)
        {
            this.exportCondition = ec;
            this.actualValue = value;
            this.exp = this.export();
        }

        /// <summary>
        /// Exclusions win over inclusions: a value in ExcludeConditions, compared ignoring case, is
        /// never exported even if it is also included. Example: exclude {"a"}, include {"A","b"},
        /// value "A" gives false.
        /// </summary>
        private bool export()
        {
            if (this.exportCondition.ExcludeConditions != null)
            {
                foreach (string cond in this.exportCondition.ExcludeConditions)
                {
                    if (string.Compare(cond, this.actualValue, true) == 0)
                    {
                        return false;
                    }
                }
            }

            if (this.exportCondition.IncludeConditions != null)
            {
                bool hasInclude = false;
                foreach (string cond in this.exportCondition.IncludeConditions)
                {
                    // Any include condition equal to the value allows export. An empty or null
                    // include list allows everything not excluded.
                    hasInclude = true;
                    if (string.Compare(cond, this.actualValue, true) == 0)
                    {
                        return true;
                    }
                }

                // Reached only when no include entry matched: a non-empty list rejects the value,
                // while an empty list allows it.
                return !hasInclude;
            }

            return true;
        }
    }

    internal class ConfigurationFeatureGroupExportCheck
    {
        private bool groupExport;

        // mapping from feature to feature export check
        private Dictionary<IConfigFeature, ConfigFeatureExportCheck> checks = new Dictionary<IConfigFeature, ConfigFeatureExportCheck>();

        /// <summary>
        /// A feature that matches two conditions with the same key in one group would be added
        /// twice, and Dictionary.Add throws ArgumentException on the repeated key. Features with no
        /// matching condition get no entry.
        /// </summary>
        public ConfigurationFeatureGroupExportCheck(IExportConditionGroup expGroup, List<IConfigFeature> actualValues)
        {
            foreach (IExportCondition ec in expGroup.ExportConditions)
            {
                foreach (IConfigFeature value in actualValues)
                {
                    if (value.Key == ec.Key)
                    {
                        ConfigFeatureExportCheck exportCheck = new ConfigFeatureExportCheck(ec, value.Value);
                        this.checks.Add(value, exportCheck);
                    }
                }
            }

            this.groupExport = this.export();
        }

        private bool export()
        {
            foreach (ConfigFeatureExportCheck chk in this.checks.Values)
            {
                if (!chk.Export)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Features outside this group are unaffected, and features inside share one verdict. So if
        /// feature A's value is excluded, feature B in the same group is blocked too, even though
        /// its own check passes.
        /// </summary>
        public bool Export(IConfigFeature feature)
        {
            return !this.checks.ContainsKey(feature) || this.groupExport;
        }
    }

    internal class ConfigurationFeatureExportCheck
    {
        private List<ConfigurationFeatureGroupExportCheck> groups = new List<ConfigurationFeatureGroupExportCheck>();

        public ConfigurationFeatureExportCheck(List<IExportConditionGroup> exportConditions, List<IConfigFeature> actualValues)
        {
            // A null list gives no groups, so Export returns true for every feature.
            if (exportConditions == null)
            {
                return;
            }

            foreach (IExportConditionGroup exportCondition in exportConditions)
            {
                ConfigurationFeatureGroupExportCheck exportCheck = new ConfigurationFeatureGroupExportCheck(exportCondition, actualValues);
                this.groups.Add(exportCheck);
            }
        }

        public bool Export(IConfigFeature feature)
        {
            foreach (ConfigurationFeatureGroupExportCheck check in this.groups)
            {
                if (!check.Export(feature))
                {
                    return false;
                }
            }

            return true;
        }
    }

    #endregion
}
