namespace DORSAVEL.XCT.UIP.Project.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StringResource_PR_UIP {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringResource_PR_UIP() {
        }
        
        /// <summary>
        ///  Gibt die vom ResourceManager dieser Klasse verwendete zwischengespeicherte ResourceManager-Instanz zurück.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORSAVEL.XCT.UIP.Project.Resources.StringResource_PR_UIP", typeof(StringResource_PR_UIP).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///  Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///  Ressourcennachschlagevorgänge, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Text_A2lExport_AdditionalMessage {
            get {
                return ResourceManager.GetString("Text.A2lExport.AdditionalMessage", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_Caption {
            get {
                return ResourceManager.GetString("Text.A2LExport.Caption", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_ExportSucceeded {
            get {
                return ResourceManager.GetString("Text.A2LExport.ExportSucceeded", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_FileCreatedSucessfully {
            get {
                return ResourceManager.GetString("Text.A2LExport.FileCreatedSucessfully", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_IfData_EtkXetk {
            get {
                return ResourceManager.GetString("Text.A2LExport.IfData.EtkXetk", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_IfData_Xcp {
            get {
                return ResourceManager.GetString("Text.A2LExport.IfData.Xcp", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_AdvancedCodeCheck {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.AdvancedCodeCheck", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_Bypass {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.Bypass", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_CalibrationHandles {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.CalibrationHandles", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_CalibrationWakeup {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.CalibrationWakeup", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_ConfigFeatures {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.ConfigFeatures", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_DeviceId {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.DeviceId", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_Distab {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.Distab", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_FlashProgramming {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.FlashProgramming", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_GlobalProjectData {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.GlobalProjectData", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_HardwareSettings {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.HardwareSettings", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_MemorySegments {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.MemorySegments", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_MlEcuData {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.MlEcuData", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_Rasters {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.Rasters", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProject_TraceWindows {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProject.TraceWindows", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProjectMessage {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProjectMessage", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_InvalidProjectTitle {
            get {
                return ResourceManager.GetString("Text.A2LExport.InvalidProjectTitle", resourceCulture);
            }
        }
        
        internal static string Text_A2lExport_Message {
            get {
                return ResourceManager.GetString("Text.A2lExport.Message", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_OpenFile {
            get {
                return ResourceManager.GetString("Text.A2LExport.OpenFile", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_PageSwitchMustBeDisabledIfNoCalibrationMethod {
            get {
                return ResourceManager.GetString("Text.A2LExport.PageSwitchMustBeDisabledIfNoCalibrationMethod", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_UnallowedConfigFeature {
            get {
                return ResourceManager.GetString("Text.A2LExport.UnallowedConfigFeature", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_UnallowedConfigFeatureMessage {
            get {
                return ResourceManager.GetString("Text.A2LExport.UnallowedConfigFeatureMessage", resourceCulture);
            }
        }
        
        internal static string Text_A2LExport_UnallowedConfigFeatureTitle {
            get {
                return ResourceManager.GetString("Text.A2LExport.UnallowedConfigFeatureTitle", resourceCulture);
            }
        }
        
        internal static string Text_A2LImport_Caption {
            get {
                return ResourceManager.GetString("Text.A2LImport.Caption", resourceCulture);
            }
        }
        
        internal static string Text_A2LImport_Message {
            get {
                return ResourceManager.GetString("Text.A2LImport.Message", resourceCulture);
            }
        }
        
        internal static string Text_AppendProject_IncompatibleConfigurations {
            get {
                return ResourceManager.GetString("Text.AppendProject.IncompatibleConfigurations", resourceCulture);
            }
        }
        
        internal static string Text_ConfigFeatures_ResetExtended_Message {
            get {
                return ResourceManager.GetString("Text.ConfigFeatures.ResetExtended.Message", resourceCulture);
            }
        }
        
        internal static string Text_ConfigFeatures_ResetExtended_Title {
            get {
                return ResourceManager.GetString("Text.ConfigFeatures.ResetExtended.Title", resourceCulture);
            }
        }
        
        internal static string Text_CopyMoveConfig_ConfigurationMoved {
            get {
                return ResourceManager.GetString("Text.CopyMoveConfig.ConfigurationMoved", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_A2L_ExportA2lEntries_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.A2L.ExportA2lEntries.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_A2L_ExportA2lEntries_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.A2L.ExportA2lEntries.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_A2L_ImportA2lFile_ExtensionFilter {
            get {
                return ResourceManager.GetString("Text.Dialog.A2L.ImportA2lFile.ExtensionFilter", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_A2L_ImportA2lFile_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.A2L.ImportA2lFile.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_A2L_ImportProjectConfigFile_ExtensionFilter {
            get {
                return ResourceManager.GetString("Text.Dialog.A2L.ImportProjectConfigFile.ExtensionFilter", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_A2L_ImportProjectConfigFile_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.A2L.ImportProjectConfigFile.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_AddExistingProject_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.AddExistingProject.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_AddExistingProject_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.AddExistingProject.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_AddNewConfiguration_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.AddNewConfiguration.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_AddNewConfiguration_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.AddNewConfiguration.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_CloseProject_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.CloseProject.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_CloseProject_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.CloseProject.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_ConfirmMove_Caption {
            get {
                return ResourceManager.GetString("Text.Dialog.ConfirmMove.Caption", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_ConfirmMove_Message {
            get {
                return ResourceManager.GetString("Text.Dialog.ConfirmMove.Message", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_ConvertToFixedProject_Caption {
            get {
                return ResourceManager.GetString("Text.Dialog.ConvertToFixedProject.Caption", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_ConvertToFixedProject_Message {
            get {
                return ResourceManager.GetString("Text.Dialog.ConvertToFixedProject.Message", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_ConvertToFixedProject_Option {
            get {
                return ResourceManager.GetString("Text.Dialog.ConvertToFixedProject.Option", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_ConvertToFixedProject_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.ConvertToFixedProject.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_CopyMoveConfig_CannotMoveConfigToExistingProject {
            get {
                return ResourceManager.GetString("Text.Dialog.CopyMoveConfig.CannotMoveConfigToExistingProject", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_CopyMoveConfig_DeviceTypeAlreadyInProject {
            get {
                return ResourceManager.GetString("Text.Dialog.CopyMoveConfig.DeviceTypeAlreadyInProject", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_CopyMoveConfig_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.CopyMoveConfig.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_CopyMoveConfig_SerialDeviceAlreadyContained {
            get {
                return ResourceManager.GetString("Text.Dialog.CopyMoveConfig.SerialDeviceAlreadyContained", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_DeleteConfiguration_Caption {
            get {
                return ResourceManager.GetString("Text.Dialog.DeleteConfiguration.Caption", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_DeleteConfiguration_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.DeleteConfiguration.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_DeleteConfiguration_Message {
            get {
                return ResourceManager.GetString("Text.Dialog.DeleteConfiguration.Message", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_DeleteConfiguration_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.DeleteConfiguration.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_DeleteUnsavedConfig_Message {
            get {
                return ResourceManager.GetString("Text.Dialog.DeleteUnsavedConfig.Message", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_EditNetworkSettings_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.EditNetworkSettings.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_GenerateProjectConfigFile_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.GenerateProjectConfigFile.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_InvalidConfiguration_Message {
            get {
                return ResourceManager.GetString("Text.Dialog.InvalidConfiguration.Message", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_InvalidConfigurationBeforeClosing_Caption {
            get {
                return ResourceManager.GetString("Text.Dialog.InvalidConfigurationBeforeClosing.Caption", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_InvalidConfigurationBeforeClosing_Message {
            get {
                return ResourceManager.GetString("Text.Dialog.InvalidConfigurationBeforeClosing.Message", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_InvalidConfigurationBeforeClosing_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.InvalidConfigurationBeforeClosing.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_InvalidConfigurationSaveAs_Message {
            get {
                return ResourceManager.GetString("Text.Dialog.InvalidConfigurationSaveAs.Message", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_NewProject_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.NewProject.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_NewProject_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.NewProject.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_OpenProject_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.OpenProject.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_OpenProject_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.OpenProject.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_Project_DefaultFileName {
            get {
                return ResourceManager.GetString("Text.Dialog.Project.DefaultFileName", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_Project_ExtensionFilter1 {
            get {
                return ResourceManager.GetString("Text.Dialog.Project.ExtensionFilter1", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveBeforeClosing_Caption {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveBeforeClosing.Caption", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveBeforeClosing_Message {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveBeforeClosing.Message", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveBeforeClosing_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveBeforeClosing.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveBeforeClosing_Title1 {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveBeforeClosing.Title1", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveProject_Error {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveProject.Error", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveProject_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveProject.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveProjectAs_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveProjectAs.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveProjectConfigFile_Title {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveProjectConfigFile.Title", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveProjectConfigFileBeforeClosing_Caption {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveProjectConfigFileBeforeClosing.Caption", resourceCulture);
            }
        }
        
        internal static string Text_Dialog_SaveProjectConfigFileBeforeClosing_Message {
            get {
                return ResourceManager.GetString("Text.Dialog.SaveProjectConfigFileBeforeClosing.Message", resourceCulture);
            }
        }
        
        internal static string Text_Error_A2L_CreationFailed {
            get {
                return ResourceManager.GetString("Text.Error.A2L.CreationFailed", resourceCulture);
            }
        }
        
        internal static string Text_Error_A2L_FatalError {
            get {
                return ResourceManager.GetString("Text.Error.A2L.FatalError", resourceCulture);
            }
        }
        
        internal static string Text_Error_A2L_NoIfData {
            get {
                return ResourceManager.GetString("Text.Error.A2L.NoIfData", resourceCulture);
            }
        }
        
        internal static string Text_Error_General_FileNotFoundOrInvalid {
            get {
                return ResourceManager.GetString("Text.Error.General.FileNotFoundOrInvalid", resourceCulture);
            }
        }
        
        internal static string Text_Error_HW_TSInitializationFailed {
            get {
                return ResourceManager.GetString("Text.Error.HW.TSInitializationFailed", resourceCulture);
            }
        }
        
        internal static string Text_Error_Template_EmptyTemplate {
            get {
                return ResourceManager.GetString("Text.Error.Template.EmptyTemplate", resourceCulture);
            }
        }
        
        internal static string Text_Error_Template_TooManySpecifications {
            get {
                return ResourceManager.GetString("Text.Error.Template.TooManySpecifications", resourceCulture);
            }
        }
        
        internal static string Text_GenerateProjectConfigFile_FileCreatedSucessfully {
            get {
                return ResourceManager.GetString("Text.GenerateProjectConfigFile.FileCreatedSucessfully", resourceCulture);
            }
        }
        
        internal static string Text_GenerateProjectConfigFile_OpenFile {
            get {
                return ResourceManager.GetString("Text.GenerateProjectConfigFile.OpenFile", resourceCulture);
            }
        }
        
        internal static string Text_HAC_NoDevicesCheckConnection {
            get {
                return ResourceManager.GetString("Text.HAC.NoDevicesCheckConnection", resourceCulture);
            }
        }
        
        internal static string Text_IncaProfConfigExport_ConfigCreatedSucessfully {
            get {
                return ResourceManager.GetString("Text.IncaProfConfigExport.ConfigCreatedSucessfully", resourceCulture);
            }
        }
        
        internal static string Text_IncaProfConfigExport_InvalidConfigurationMessage {
            get {
                return ResourceManager.GetString("Text.IncaProfConfigExport.InvalidConfigurationMessage", resourceCulture);
            }
        }
        
        internal static string Text_IncaProfConfigExport_InvalidConfigurationTitle {
            get {
                return ResourceManager.GetString("Text.IncaProfConfigExport.InvalidConfigurationTitle", resourceCulture);
            }
        }
        
        internal static string Text_IncaProfConfigExport_OpenFolder {
            get {
                return ResourceManager.GetString("Text.IncaProfConfigExport.OpenFolder", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Edit {
            get {
                return ResourceManager.GetString("Text.Menu.Edit", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Edit_ConvertToFixedProject {
            get {
                return ResourceManager.GetString("Text.Menu.Edit.ConvertToFixedProject", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_A2lFileHandling {
            get {
                return ResourceManager.GetString("Text.Menu.File.A2lFileHandling", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_AddExistingProject {
            get {
                return ResourceManager.GetString("Text.Menu.File.AddExistingProject", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_AddNewConfiguration {
            get {
                return ResourceManager.GetString("Text.Menu.File.AddNewConfiguration", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_CloseAll {
            get {
                return ResourceManager.GetString("Text.Menu.File.CloseAll", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_CloseConfiguration {
            get {
                return ResourceManager.GetString("Text.Menu.File.CloseConfiguration", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_CloseProject {
            get {
                return ResourceManager.GetString("Text.Menu.File.CloseProject", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_DeleteConfiguration {
            get {
                return ResourceManager.GetString("Text.Menu.File.DeleteConfiguration", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_ExportA2lEntries {
            get {
                return ResourceManager.GetString("Text.Menu.File.ExportA2lEntries", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_ExportProfConfiguration {
            get {
                return ResourceManager.GetString("Text.Menu.File.ExportProfConfiguration", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_ExportXcpDeviceConfiguration {
            get {
                return ResourceManager.GetString("Text.Menu.File.ExportXcpDeviceConfiguration", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_GenerateProjectConfigFile {
            get {
                return ResourceManager.GetString("Text.Menu.File.GenerateProjectConfigFile", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_ImportA2landProjectConfigFile {
            get {
                return ResourceManager.GetString("Text.Menu.File.ImportA2landProjectConfigFile", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_ImportA2lFile {
            get {
                return ResourceManager.GetString("Text.Menu.File.ImportA2lFile", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_ImportXcpA2lFile {
            get {
                return ResourceManager.GetString("Text.Menu.File.ImportXcpA2lFile", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_MergeA2LEntriesIntoExistingFile {
            get {
                return ResourceManager.GetString("Text.Menu.File.MergeA2LEntriesIntoExistingFile", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_MoveCopyConfigurationAs {
            get {
                return ResourceManager.GetString("Text.Menu.File.MoveCopyConfigurationAs", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_NewProject {
            get {
                return ResourceManager.GetString("Text.Menu.File.NewProject", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_OpenProject {
            get {
                return ResourceManager.GetString("Text.Menu.File.OpenProject", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_SaveAll {
            get {
                return ResourceManager.GetString("Text.Menu.File.SaveAll", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_SaveProject {
            get {
                return ResourceManager.GetString("Text.Menu.File.SaveProject", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_SaveProjectAs {
            get {
                return ResourceManager.GetString("Text.Menu.File.SaveProjectAs", resourceCulture);
            }
        }
        
        internal static string Text_Menu_File_Test {
            get {
                return ResourceManager.GetString("Text.Menu.File.Test", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Mode {
            get {
                return ResourceManager.GetString("Text.Menu.Mode", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Mode_Extended {
            get {
                return ResourceManager.GetString("Text.Menu.Mode.Extended", resourceCulture);
            }
        }
        
        internal static string Text_Menu_Mode_Standard {
            get {
                return ResourceManager.GetString("Text.Menu.Mode.Standard", resourceCulture);
            }
        }
        
        internal static string Text_Workspace_ErrorWhileAddingExistingProject {
            get {
                return ResourceManager.GetString("Text.Workspace.ErrorWhileAddingExistingProject", resourceCulture);
            }
        }
        
        internal static string Text_XcpDeviceConfigExport_ConfigCreatedSucessfully {
            get {
                return ResourceManager.GetString("Text.XcpDeviceConfigExport.ConfigCreatedSucessfully", resourceCulture);
            }
        }
        
        internal static string Text_XcpDeviceConfigExport_InvalidConfigurationMessage {
            get {
                return ResourceManager.GetString("Text.XcpDeviceConfigExport.InvalidConfigurationMessage", resourceCulture);
            }
        }
        
        internal static string Text_XcpDeviceConfigExport_InvalidConfigurationTitle {
            get {
                return ResourceManager.GetString("Text.XcpDeviceConfigExport.InvalidConfigurationTitle", resourceCulture);
            }
        }
        
        internal static string Text_XcpDeviceConfigExport_OpenFolder {
            get {
                return ResourceManager.GetString("Text.XcpDeviceConfigExport.OpenFolder", resourceCulture);
            }
        }
        
        internal static string Text_XcpDeviceConfigExport_PreconditionActionCfgLoad {
            get {
                return ResourceManager.GetString("Text.XcpDeviceConfigExport.PreconditionActionCfgLoad", resourceCulture);
            }
        }
        
        internal static string Text_XcpDeviceConfigExport_PreconditionActionConnectCfgLoad {
            get {
                return ResourceManager.GetString("Text.XcpDeviceConfigExport.PreconditionActionConnectCfgLoad", resourceCulture);
            }
        }
    }
}
