namespace DORSAVEL.XCT.BLC.Project
{
    using FunctionLibrary;

    /// <summary>
    /// Holds a trigger segment base address and its error text. It offers a plausibility check, an
    /// event named for a failed check, and Populate and ExtractData over ETK_XETK_DATA.
    /// </summary>
    public interface ITriggerSegment : IModifiable
    {
        ulong BaseAddress { get; set; }

        string BaseAddressError { get; }

        event VoidEventHandler AfterPlausibilityCheckFailed;

        void CheckPlausibility();

        void ExtractData(ETK_XETK_DATA ohiData);

        void Populate(ETK_XETK_DATA ohiData);
    }
}
