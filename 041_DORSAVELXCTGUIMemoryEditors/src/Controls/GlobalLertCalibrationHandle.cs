/*
 * Shows a global-overlay calibration handle as a one-row property grid and writes cell edits back
 * into that handle. InitializeUI sets the label, the column count and the header texts in row 0
 * before calling the base. UpdateUI fills row 1 from the handle cast to IGlobalCalibrationHandle.
 * OnCurrentCellEditingComplete parses the edited cell into the matching handle property and then
 * calls UpdateUI so the row shows the stored values.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project.Controls;
using FunctionLibrary;
using Syncfusion.Windows.Forms.Grid;

namespace DORSAVEL.XCT.GUI.MemoryEditors.Controls
{
 [DesignerCategory("Code")]
 internal class GlobalLertCalibrationHandle : LertCalibrationHandle
 {
  /// <summary>
  /// Columns for the minimum and maximum page size follow the start index (column 1) and count
  /// (column 2).
  /// </summary>
  private const int COL_GLOBAL_OVERLAYMINSIZE = 3;
  private const int COL_GLOBAL_OVERLAYMAXSIZE = 4;
  /// <summary>
  /// The count equals the last column index, so the max-size column is the final value column.
  /// </summary>
  private const int COL_GLOBAL_COUNT = 4;

  public GlobalLertCalibrationHandle()
  {
   return;
  }

  public override void InitializeUI()
  {
   handleLabel.Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.GlobalOverlay");

   //Initialize grid style with number of rows and columns
   handleProperties.ColCount = COL_GLOBAL_COUNT;

   //initialize Header of properties grid
   handleProperties[0, 1].Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.StartIndex");
   handleProperties[0, 2].Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.Count");
   handleProperties[0, COL_GLOBAL_OVERLAYMINSIZE].Text =
    ServiceProxy.ResourceService.LoadString("Text.LertEditor.MinSize");
   handleProperties[0, COL_GLOBAL_OVERLAYMAXSIZE].Text =
    ServiceProxy.ResourceService.LoadString("Text.LertEditor.MaxSize");

   // Call base method.
   base.InitializeUI();
  }

  public override void UpdateUI()
  {
   IGlobalCalibrationHandle globalCalibHandle = calibHandle as IGlobalCalibrationHandle;

   // With no handle, or one that is not a global handle, nothing in the grid is updated and
   // base.UpdateUI is not reached.
   if (globalCalibHandle == null)
    return;

   handleProperties[1, 1].Text = globalCalibHandle.StartIndex.ToString();
   handleProperties[1, 2].Text = globalCalibHandle.Count.ToString();
   // Page sizes are formatted as 0x plus at least four hex digits, so a MinPageSize of 256 shows
   // as 0x0100.
   handleProperties[1, COL_GLOBAL_OVERLAYMINSIZE].Text =
    String.Format("0x{0}", globalCalibHandle.MinPageSize.ToString("X4"));
   handleProperties[1, COL_GLOBAL_OVERLAYMAXSIZE].Text =
    String.Format("0x{0}", globalCalibHandle.MaxPageSize.ToString("X4"));

   base.UpdateUI();
  }

  public override void CalibrationMethodChanged(LertVersions newVersion)
  {
   if (newVersion == LertVersions.CLUSTER_OVERLAY)
   {
    Show();
   }
   else
   {
    Hide();
   }
  }

  protected override void OnCurrentCellEditingComplete(object sender, EventArgs e)
  {
   int colIndex = handleProperties.CurrentCell.ColIndex;
   IGlobalCalibrationHandle globalHandle = calibHandle as IGlobalCalibrationHandle;
   // The editor's live text is read, so the value being committed is what gets parsed.
   string textToBeChecked = handleProperties.CurrentCell.Renderer.ControlText;
   UInt64 result;

   switch (colIndex)
   {
    case (1):
     if (Converters.TryGetULongValue(textToBeChecked, out result))
     {
      // The parsed 64-bit value is cast to UInt32 for StartIndex and Count.
      globalHandle.StartIndex = (UInt32)result;
     }
     else
     {
      handleProperties[1, colIndex].Text = globalHandle.StartIndex.ToString();
     }
     break;

    case (2):
     if (Converters.TryGetULongValue(textToBeChecked, out result))
     {
      globalHandle.Count = (UInt32)result;
     }
     else
     {
      handleProperties[1, colIndex].Text = globalHandle.Count.ToString();
     }
     break;

    // The literal case labels 3 and 4 have the same values as COL_GLOBAL_OVERLAYMINSIZE and
    // COL_GLOBAL_OVERLAYMAXSIZE.
    case (3):
     if (Converters.TryGetULongValue(textToBeChecked, out result))
     {
      globalHandle.MinPageSize = result;
     }
     else
     {
      // If parsing fails, the cell goes back to the handle's current minimum size.
      handleProperties[1, colIndex].Text = GetHexString(globalHandle.MinPageSize);
     }
     break;

    case (4):
     if (Converters.TryGetULongValue(textToBeChecked, out result))
     {
      globalHandle.MaxPageSize = result;
     }
     else
     {
      handleProperties[1, colIndex].Text = GetHexString(globalHandle.MaxPageSize);
     }
     break;

    default:
     break;
   }
   // The whole value row is redrawn from the handle, which overwrites any reverted cell text with
   // UpdateUI's format.
   UpdateUI();
  }
 }
}
