namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Identification visually prompted upon selection of DORSAVEL container in the project workspace
    /// or root node.
    /// </summary>
    public class ModelIdentification
    {
        /// <summary>
        /// Model Identifier: This is <b>used</b> when only one ETK A2l file is registered into the project and therefore Container-specific
        /// identification is as follows:
        /// If the .abs file hash matches, identifier string should be deduced by the .mdf HWDEVICE field.
        /// If the .abl file hash matches, identifier string should be deduced by the .mdf DD_SW_MODEL field.
        /// Identifiers for Rest of the files : mdx, mdf, mcx, tmf, etk.a2l should follow .abs rule if they match their
        /// registered hashes. tmf is ignored by the comparison method so it should statically return null.
        /// </summary>
        public string ModelIdentifier { get; set; }


        /// <summary>
        /// Plain settable flag with no default other than false; nothing in this type ties it to
        /// ModelIdentifier or checks it.
        /// </summary>
        public bool ExchangeabilityUsed { get; set; }


        /// <summary>
        /// Independent of ExchangeabilityUsed; both flags start false and may be set in any
        /// combination, including alongside a null ModelIdentifier.
        /// </summary>
        public bool IsDualModelEtk { get; set; }
    }
}
