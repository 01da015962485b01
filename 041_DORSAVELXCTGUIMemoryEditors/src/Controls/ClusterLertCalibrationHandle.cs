/*
 * Shows a cluster-overlay calibration handle as a one-row property grid and writes cell edits back
 * into that handle. InitializeUI sets the label, the column count and the header texts in row 0,
 * then calls the base. UpdateUI fills row 1 from the handle cast to IClusterCalibrationHandle.
 * OnCurrentCellEditingComplete parses the edited cell, stores the value in the matching handle
 * property and redraws the row through UpdateUI. CalibrationMethodChanged makes the control
 * visible only for LertVersions.CLUSTER_OVERLAY.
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
 internal class ClusterLertCalibrationHandle : LertCalibrationHandle
 {
  /// <summary>
  /// Grid column indexes for the cluster-only values; columns 1 and 2 (start index and count) are
  /// written as literals in each method.
  /// </summary>
  private const int COL_CLUSTER_GROUPSIZE = 3;
  private const int COL_CLUSTER_OVERLAYSIZE = 4;
  private const int COL_CLUSTER_EMUPAGESPACING = 5;
  /// <summary>
  /// Column count equals the last column index, so setting ColCount to this value leaves
  /// COL_CLUSTER_EMUPAGESPACING as the last value column.
  /// </summary>
  private const int COL_CLUSTER_COUNT = 5;

  public ClusterLertCalibrationHandle()
  {
   return;
  }

  public override void InitializeUI()
  {
   handleLabel.Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.ClusterOverlay");

   //Initialize grid style with number of rows and columns
   handleProperties.ColCount = COL_CLUSTER_COUNT;

   //initialize Header of properties grid
   handleProperties[0, 1].Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.StartIndex");
   handleProperties[0, 2].Text = ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.Count");
   handleProperties[0, COL_CLUSTER_GROUPSIZE].Text =
    ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.GroupSize");
   handleProperties[0, COL_CLUSTER_OVERLAYSIZE].Text =
    ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.OverlaySize");
   handleProperties[0, COL_CLUSTER_EMUPAGESPACING].Text =
    ServiceProxy.ResourceService.LoadString("Text.LertCalibrationHandle.EmuPageSpacing");

   // Call base method
   base.InitializeUI();
  }

  public override void UpdateUI()
  {
   IClusterCalibrationHandle clusterCalibHandle =
    calibHandle as IClusterCalibrationHandle;

   // With no handle, or one that is not a cluster handle, the grid is left as it is and
   // base.UpdateUI is skipped too.
   if (clusterCalibHandle == null)
    return;

   handleProperties[1, 1].Text = clusterCalibHandle.StartIndex.ToString();
   handleProperties[1, 2].Text = clusterCalibHandle.Count.ToString();
   handleProperties[1, COL_CLUSTER_GROUPSIZE].Text =
    clusterCalibHandle.GroupSize.ToString();
   // Sizes are shown in hex with at least four digits: a PageSize of 0x1A shows as 0x001A, while
   // 0x12345 keeps all five digits.
   handleProperties[1, COL_CLUSTER_OVERLAYSIZE].Text =
    String.Format("0x{0}", clusterCalibHandle.PageSize.ToString("X4"));
   handleProperties[1, COL_CLUSTER_EMUPAGESPACING].Text =
    String.Format("0x{0}", clusterCalibHandle.Spacing.ToString("X4"));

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
   int  colIndex = handleProperties.CurrentCell.ColIndex;
   IClusterCalibrationHandle clusterHandle = calibHandle as IClusterCalibrationHandle;
   // The editor's current text is parsed, so the input just typed is checked rather than the value
   // already stored in the cell.
   string textToBeChecked = handleProperties.CurrentCell.Renderer.ControlText;
   UInt64 result;

   switch (colIndex)
   {
    case (1):
     if (Converters.TryGetULongValue(textToBeChecked, out result))
     {
      // StartIndex and Count take UInt32, so the parsed 64-bit value is cast down before it is
      // stored.
      clusterHandle.StartIndex = (UInt32)result;
     }
     else
     {
      // If parsing fails, the cell is reset to the handle's current value and the typed text is
      // discarded.
      handleProperties[1, colIndex].Text = clusterHandle.StartIndex.ToString();
     }
     break;

    case (2):
     if (Converters.TryGetULongValue(textToBeChecked, out result))
     {
      clusterHandle.Count = (UInt32)result;
     }
     else
     {
      handleProperties[1, colIndex].Text = clusterHandle.Count.ToString();
     }
     break;

    case (COL_CLUSTER_GROUPSIZE):
     if (Converters.TryGetULongValue(textToBeChecked, out result))
     {
      clusterHandle.GroupSize = result;
     }
     else
     {
      handleProperties[1, colIndex].Text = GetHexString(clusterHandle.GroupSize);
     }
     break;

    case (COL_CLUSTER_OVERLAYSIZE):
     if (Converters.TryGetULongValue(textToBeChecked, out result))
     {
      clusterHandle.PageSize = result;
     }
     else
     {
      handleProperties[1, colIndex].Text = GetHexString(clusterHandle.PageSize);
     }
     break;

    case (COL_CLUSTER_EMUPAGESPACING):
     if (Converters.TryGetULongValue(textToBeChecked, out result))
     {
      clusterHandle.Spacing = result;
     }
     else
     {
      handleProperties[1, colIndex].Text = GetHexString(clusterHandle.Spacing);
     }
     break;

    default:
     break;
   }
   // Row 1 is rewritten from the handle after every edit, whether it was accepted or not, so every
   // cell ends up in UpdateUI's formats.
   UpdateUI();
  }
 }
}
