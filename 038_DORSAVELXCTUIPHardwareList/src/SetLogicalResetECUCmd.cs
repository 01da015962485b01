/*
 * Reset command for the Logical_Reset mode. It uses SetResetEcuBaseCmd unchanged and adds no extra
 * text to the confirmation warning.
 */
using System.Windows.Forms;

using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.HAC.Project;

using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    public class SetLogicalResetECUCmd : 
        SetResetEcuBaseCmd
    {

        public SetLogicalResetECUCmd()
            : base(EcuResetMode.Logical_Reset)
        { }

        protected override string GetAdditionalWarningMessage(IDevice device)
        {
            return null;
        }
    }
}
