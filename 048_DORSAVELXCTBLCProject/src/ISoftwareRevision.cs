namespace DORSAVEL.XCT.BLC.Project
{
    using FunctionLibrary;

    /// <summary>
    /// Pairs an address with a pattern string, and its check reports through a bool whether the
    /// pair is plausible.
    /// </summary>
    public interface ISoftwareRevision : IModifiable
    {
        ulong Address { get; set; }

        string Pattern { get; set; }

        bool PlausibilityCheck();
    }
}
