using System.Windows.Forms;

using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.CommonFiles;
using DORSAVEL.XCT.GUI.MemoryEditors.Controls;
using DORSAVEL.XCT.GUI.Project;

using FunctionLibrary.SAFWrapping;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms;
using StringCollection = System.Collections.Specialized.StringCollection;


namespace DORSAVEL.XCT.GUI.MemoryEditors
{
 public partial class TraceWindowEditor : UserControl
 {
 }
}
