using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
  //! Interface to the form that asks for the project configuration file to generate
  /// \copydoc DORSAVEL.XCT.GUI.Project.GenerateProjectConfigFileForm.cs
  public interface IGenerateProjectConfigFileForm : ITempProjectMessageForm, IProjectConfigFileRadioButtonsSelection
  {
    void SetCalibrationHandleChoiceEnabled(bool enabled);
  }
}
