using DORSAVEL.XCT;

namespace DORSAVEL.XCT
{
    /// <summary>
    /// Gives API objects the context of the running script, so paths from scripts resolve relative
    /// to the script and not the process.
    /// </summary>
    public interface IRuntimeScriptEnvironment
    {
        string ScriptDirectory { get; }

        /// <summary>
        /// Retrieves the absolute path of the file specified in <paramref name="relativeToScriptFilePath"/>
        /// </summary>
        string GetAbsoluteFilePath(string relativeToScriptFilePath);
    }
}
