/*
 * Resolves file paths given by a script relative to the directory of that script.
 */
namespace DORSAVEL.XCT
{
    public class RuntimeScriptEnvironment : IRuntimeScriptEnvironment
    {
        #region Constructor

        public RuntimeScriptEnvironment(CommandLineParser commandLineParser, string launchDirectory)
        {
            string scriptFilePath = commandLineParser.ScriptFilePath;
            if(!System.IO.Path.IsPathRooted(scriptFilePath))
            {
                scriptFilePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(launchDirectory, scriptFilePath));
            }
            _scriptDirectory = System.IO.Path.GetDirectoryName(scriptFilePath);
        }

        #endregion

        string _scriptDirectory;

        string IRuntimeScriptEnvironment.ScriptDirectory => _scriptDirectory;

        string IRuntimeScriptEnvironment.GetAbsoluteFilePath(string relativeToScriptFilePath)
        {
            // Rooted paths are returned unchanged. Others are combined with the script directory
            // and normalized by GetFullPath, so data\..\a.xml under D\tests becomes D\tests\a.xml.
            if(System.IO.Path.IsPathRooted(relativeToScriptFilePath))
            {
                return relativeToScriptFilePath;
            }

            return System.IO.Path.GetFullPath(System.IO.Path.Combine(_scriptDirectory, relativeToScriptFilePath));
        }
    }
}
