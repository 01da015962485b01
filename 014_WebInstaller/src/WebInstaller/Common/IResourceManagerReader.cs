namespace WebInstaller.Common
{
    /// <summary>
    /// Reader of the resource table appended to a web-installer executable.
    /// </summary>
    internal interface IResourceManagerReader
    {
        ResourceManager Resources { get; }

        void LoadGivenAssembly(string assemblyPath);
    }
}
