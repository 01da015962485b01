/*
 * Sends generic object creation through an ISAFWrapper kept in a static field. The static
 * constructor installs DefaultSAFUsage, which passes the extension string on to SAF.New<T>.
 */
namespace FunctionLibrary.SAFWrapping
{
    public class DefaultSAFUsage : ISAFWrapper
    {
        public T Instantiate<T>(string safExtension)
        {
            return Solrolin.Framework.Core.SAF.New<T>(safExtension);
        }
    }


    public class SAFWrapperProvider
    {
        /// <summary>
        /// The protected constructor means only derived classes can create an instance; callers use
        /// the static New method.
        /// </summary>
        protected SAFWrapperProvider() {}

        private static ISAFWrapper _safWrapper;

        static SAFWrapperProvider()
        {
            _safWrapper = new DefaultSAFUsage();
        }


        public static T New<T>(string safExtension)
        {
            return _safWrapper.Instantiate<T>(safExtension);
        }
    }
}
