/*
 * Supplies the framework application context that identifies the application as "XCT" under
 * "DORSAVEL" at version "0.1.0".
 */
namespace DORSAVEL.XCT
{
    /// <summary>
    /// Specification of <see cref="ApplicationContextProvider"/>;
    /// 
    /// See Apendix A, SoftwareUnitDesignDocument_XCT_Framework, ApplicationContextProvider
    /// </summary>
    internal class ApplicationContextProvider
    {
        public static Solrolin.Framework.Core.FrameworkApplicationContext Context
        {
            // Each read builds a new context, so changes to one returned instance are not seen by
            // later reads.
            get
            {
                Solrolin.Framework.Core.FrameworkApplicationContext context = new Solrolin.Framework.Core.FrameworkApplicationContext(
                    "XCT", 
                    "DORSAVEL");
                context.Version = "0.1.0";
                return context;
            }
        }
    }
}
