namespace Dorsavel.QuaneRix
{
    /// <summary>
    /// Ids of the transformation/schema files of the A2L import. The values are the section bits of
    /// XmlTransformer.GetXmlDataModel; XCTPROJECTDATA - 1 (127) and XCPEVENTS - 1 (255) are the ids of the
    /// complete-model schemas.
    /// </summary>
    public enum Ak2ConsistencyFiles : uint
    {
        MEMORYSEGMENTS = 2,
        BYPASS = 4,
        CALIBRATIONHANDLES = 8,
        DATAMODEL = 32,
        MEASUREMENTS = 64,
        XCTPROJECTDATA = 128,
        XCPEVENTS = 256
    }
}
