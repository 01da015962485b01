using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command for importing an XCP A2L (ASAP 2) file to an XCT project
    /// </summary>
    public class ImportXcpA2lFileCmd : IImportXcpA2lFileCmd, ICommand
    {
        /// <summary>
        /// XCT project to import the A2L file
        /// </summary>
        private IProject _project;

        /// <summary>
        /// Full filename of the A2L file
        /// </summary>
        private string _a2lFilePath;

        /// <summary>
        /// <see cref="Solrolin.Framework.Core.Commands.ICommand.Run"/>
        /// </summary>
        public void Run()
        {
            // Run does nothing until SetContext has supplied both a project and a file path, so an
            // unset command is a silent no-op.
            if (_project == null || _a2lFilePath == null)
                return;

            // parse A2L
            var TargetA2L = SAFWrapperProvider.New<IA2LParser>("XCT.BLC.A2LParser").ExtractXCPA2LData(_a2lFilePath);
            // populate project data and transfer XCP data to configuration
            var projectData = _project.ProjectData;
            // Project data is populated before the configurations loop because each configuration
            // receives this same updated project data.
            projectData.PopulateFromXcpA2l(TargetA2L);

            // Every configuration gets the parsed data, so inactive configurations stay consistent
            // with the imported file too.
            foreach (IConfiguration targetconfig in _project.Configurations)
            {
                // apply target to all (and not only to active) configuration
                targetconfig.ApplyXcpA2lData(projectData, TargetA2L);
            }
        }

        /// <summary>
        /// <see cref="IImportXcpA2lFileCmd.SetContext"/>
        /// </summary>
        /// <param name="project"></param>
        /// <param name="a2lFilePath"></param>
        public void SetContext(IProject project, string a2lFilePath)
        {
            // Null arguments are accepted here; Run checks for them later.
            _project = project;
            _a2lFilePath = a2lFilePath;
        }
    }
}
