/*
 * Wraps a project for scripts, listing its configurations as APIConfiguration objects and saving
 * it under a new path through a framework command. The script environment given here is handed to
 * each configuration wrapper and resolves relative save paths.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.APIObjects
{
    public class APIProject
    {
        private readonly BLC.Project.IProject _project;
        private readonly IRuntimeScriptEnvironment _runtimeScriptEnvironment;

        public APIProject(BLC.Project.IProject p, IRuntimeScriptEnvironment runtimeScriptEnvironment)
        {
            _project = p;
            _runtimeScriptEnvironment = runtimeScriptEnvironment;
        }

        public override int GetHashCode()
        {
            return _project.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj != null && GetHashCode() == obj.GetHashCode();
        }

        public List<APIConfiguration> Configurations
        {
            get
            {
                // A new list of new wrappers is built on every read, so changes to the list do not
                // reach the project.
                var newConfigs = new List<APIConfiguration>();
                foreach (var configuration in _project.Configurations)
                {
                    newConfigs.Add(new APIConfiguration(configuration, _runtimeScriptEnvironment));
                }
                return newConfigs;
            }
        }

        public void SaveAs(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new XCTAutomationAPIException("Invalid filepath");
            }

            try
            {
                // Path resolution sits inside the try, so its failures are wrapped like those of
                // the save itself.
                filePath = _runtimeScriptEnvironment.GetAbsoluteFilePath(filePath);

                // The command is created by name through the framework factory, then given its
                // file path and project through assignment interfaces before Run.
                var saveAsCmd = Solrolin.Framework.Core.SAF.New<Solrolin.Framework.Core.Commands.ICommand>("XCT.BLW.SaveProjectAsCmd");
                (saveAsCmd as BLC.Project.IFilePathAssignment).FilePath = filePath;
                (saveAsCmd as BLC.Project.IProjectAssignment).Project = _project;
                saveAsCmd.Run();

                // Cleared only after Run returns without throwing.
                if (_project.IsTemporary)
                {
                    _project.IsTemporary = false;
                }
            }
            catch (System.Exception e)
            {
                // Only the message is kept; the original exception type and stack are dropped.
                throw new XCTAutomationAPIException(e.Message);
            }
        }
    }
}
