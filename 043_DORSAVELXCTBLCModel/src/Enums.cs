namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// The modes decide how a masked value is merged with the old cached value.
    /// </summary>
    public enum CachingMaskingModes
        {
            /// <summary>
            /// Bits outside the mask keep their cached value, and bits inside the mask take the new
            /// value.
            /// </summary>
            AND, // means old cache value AND set masked mask value OR !set, so we only let zeros pass and let other values flow independently from the set.
            OR   // means old cache value OR set masked mask value, so we only mask all bits that are set.
        }

    enum MemoryType
    {
        CODE,
        DATA,
        RAM,
    }
}
