
/*
 * Holds a single freely settable KeyRef string and does no XML loading itself.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public class RelatedConfigFeature : IRelatedConfigFeature
    {
        private string keyRef;

        public string KeyRef
        {
            get { return keyRef; }
            set { keyRef = value; }
        }
    }
}
