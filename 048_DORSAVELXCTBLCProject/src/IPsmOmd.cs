namespace DORSAVEL.XCT.BLC.Project
{
    // OMD is not available as Editable Item in XCT. This may change in future
    public interface IPsmOmd
    {
        /// <summary>
        /// Shows whether Omd is present, and holds its data address.
        /// </summary>
        bool Present { get; set; }
        ulong DataAddress { get; set; }
    }
}
