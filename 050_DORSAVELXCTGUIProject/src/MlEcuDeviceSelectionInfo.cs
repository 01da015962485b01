/*
 * Tracks whether the current device selection is an MLECU device, judged by the first selected
 * model, and uses that to decide whether another model fits the selection. ApplySelectedDevices
 * sets the state, ModelMatches tests against it and Reset clears it. While the state is Unknown,
 * every model matches.
 */
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
    /// <summary>
    /// Contains information about the MLECU state of the current selection of MLECU device and other devices.
    /// </summary>
    public class MlEcuDeviceSelectionInfo
    {
        private MlEcuSelectionType _mlEcuSelectionType;

        public void Reset()
        {
            _mlEcuSelectionType = MlEcuSelectionType.Unknown;
        }

        public bool ModelMatches(IModel model)
        {
            if (MlEcuSelectionType.Unknown == _mlEcuSelectionType)
            {
                return true;
            }

            // A model matches only when its MLECU flag equals the remembered one; for example,
            // after an MLECU selection a model with IsMlEcuDevice false gives false == true, so it
            // does not match.
            return model.ModelData.XETK.IsMlEcuDevice == (_mlEcuSelectionType == MlEcuSelectionType.MlEcuSelected);
        }

        public void ApplySelectedDevices(IList<IModel> models)
        {
            if (models.Count == 0)
            {
                _mlEcuSelectionType = MlEcuSelectionType.Unknown;
            }
            else
            {
                // Only the first model decides the state, so a mixed list is classified by its
                // first entry.
                _mlEcuSelectionType = models[0].ModelData.XETK.IsMlEcuDevice
                    ? MlEcuSelectionType.MlEcuSelected
                    : MlEcuSelectionType.OtherDeviceSelected;
            }
        }
    }
}
