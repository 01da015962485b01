/*
 * Declares a selection dialog: the descriptor list is write-only input, the selected
 * configurations are read back, and ShowDialog may take a parent window.
 */
using DORSAVEL.XCT.BLC.Project;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
  /// <summary>
  /// Interface to the configuration selection form
  /// </summary>
  public interface IConfigurationSelectionForm
  {
    List<ConfigurationDescriptor> Descriptors { set; }
    List<ConfigurationDescriptor> SelectedConfigurations { get; }
    DialogResult ShowDialog();
    DialogResult ShowDialog(IWin32Window parent);
  }
}
