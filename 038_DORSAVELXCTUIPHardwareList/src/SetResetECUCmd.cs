/*
 * Reset command for the Physical_Reset mode. For ML ECU devices it returns a resource key, whose
 * text the base class appends to its warning. For other devices it returns null, so no extra
 * paragraph is added.
 */
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.UIP.HardwareList
{

    public class SetResetECUCmd	 :
        SetResetEcuBaseCmd
	{
        #region constructor
        public SetResetECUCmd() : base(EcuResetMode.Physical_Reset)
        {
        }
        #endregion


        #region Methoden von ICommand

        protected override string GetAdditionalWarningMessage(IDevice device)
        {
            if (!device.HardwareDevice.IsMlEcuDevice) return null;
            else
            return "Text.Dialog.ResetECU.Warning.PhysicalReset";
        }

        #endregion
    }
}
