/*
 * Shows one trigger segment's base address in a grid, lets the user edit it, and lists how it
 * differs from a compared configuration. SetConfiguration swaps the segment and moves the
 * plausibility-failure subscription with it, so failed checks redraw the value and its error.
 * DisplayData writes the row keys through SetDisplayKeys and then the values. SetFeatureValue
 * finds the edited row in featureMap, which SetDisplayKeys fills, so DisplayData must have run
 * first. RequiredLineCount refreshes differencesMap before counting rows.
 */
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;
using Syncfusion.Windows.Forms.Grid;
using System;
using System.Globalization;
using DORSAVEL.XCT.GUI.TimerTrigger.Resources;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    public class TriggerSegmentHandler : HwSettingsHandlerBase, IHwSettingsHandler
    {
        private const string FEATURE_BASE_ADDRESS = "BaseAddress";

        private ITriggerSegment triggerSegment = null;

        public TriggerSegmentHandler(GridControl grid) : base(grid)
        {
        }

        protected override void SetConfiguration(IConfiguration config)
        {
            if (triggerSegment != null)
            {
                // The old segment is unsubscribed before it is replaced, so it can no longer
                // redraw this handler's rows.
                triggerSegment.AfterPlausibilityCheckFailed -= AfterPlausibilityCheckFailed;
            }

            // When the new configuration has no project data, the handler is left without a
            // segment.
            triggerSegment = null;
            if (config != null && config.Project != null && config.Project.ProjectData != null)
            {
                triggerSegment = config.Project.ProjectData.TriggerSegment;
            }

            if (triggerSegment != null)
            {
                triggerSegment.AfterPlausibilityCheckFailed += AfterPlausibilityCheckFailed;
            }
        }

        private void AfterPlausibilityCheckFailed()
        {
            SetDisplayValues();
        }

        public void DisplayData(ref int rowIndex)
        {
            // Without a segment, model data or an available base address in the layout, no rows
            // are written and rowIndex is left unchanged.
            if (Initialized() == false || ModelData.VisualParameters.TriggerLayout.BaseAddress.IsAvailable == false)
                return;

            SetDisplayKeys(ref rowIndex);
            SetDisplayValues();
        }

        public int RequiredLineCount
        {
            get
            {
                if (Initialized() == false || ModelData.VisualParameters.TriggerLayout.BaseAddress.IsAvailable == false)
                    return 0;

                // One section heading row plus one base-address row.
                int lineCount = 2;

                UpdateComparisonDifferences();
                // With one difference found, the count is 2 + 1 = 3.
                return lineCount + differencesMap.Count;
            }
        }

        public string SetFeatureValue(int rowIndex, string featureVal)
        {
            if (featureMap.ContainsKey(rowIndex) && featureMap[rowIndex] == FEATURE_BASE_ADDRESS)
            {
                // Every "0x" is removed and the rest is parsed as hex, so "0x1F" sets 31; "0X1F"
                // fails to parse. On failure the current address is returned as hex, presumably to
                // restore the cell; on success, or for other rows, null is returned.
                if (ulong.TryParse(featureVal.Replace("0x", ""), NumberStyles.HexNumber, null, out ulong baseAddress))
                {
                    triggerSegment.BaseAddress = baseAddress;
                }
                else
                {
                    return ServiceProxy.GetHexString(triggerSegment.BaseAddress);
                }
            }
            return null;
        }

        public void UpdateComparisonDifferences()
        {
            differencesMap.Clear();

            // check initialized
            if (Initialized() == false || ComparedConfiguration == null || ComparedConfiguration.Project == null || ComparedConfiguration.Project.ProjectData == null || ComparedConfiguration.Project.ProjectData.TriggerSegment == null)
                return;
            // This is the segment of the configuration being compared against, not the edited one.
            ITriggerSegment localTs = ComparedConfiguration.Project.ProjectData.TriggerSegment;

            // Only the base address is compared, and the map holds the compared side's value as
            // hex.
            if (triggerSegment.BaseAddress != localTs.BaseAddress)
            {
                differencesMap.Add(FEATURE_BASE_ADDRESS, ServiceProxy.GetHexString(localTs.BaseAddress));
            }
        }

        private bool Initialized()
        {
            return triggerSegment != null && ModelData != null;
        }

        private void SetDisplayKeys(ref int rowIndex)
        {
            featureMap.Clear();

            AddSectionLine(ref rowIndex, "Text.TriggerEditor.TriggerSegment");

            AddGridLine(FEATURE_BASE_ADDRESS, ref rowIndex, "Text.TriggerEditor.BaseAddress");
        }

        private void SetDisplayValues()
        {
            SetDisplayValue(FEATURE_BASE_ADDRESS, ServiceProxy.GetHexString(triggerSegment.BaseAddress), true);

            // BaseAddress
            if (!string.IsNullOrEmpty(triggerSegment.BaseAddressError))
                SetErrorValue(FEATURE_BASE_ADDRESS, triggerSegment.BaseAddressError);
        }
    }
}
