/*
 * Lazily creates one ILogging through the inherited New factory and caches it in a static field
 * that later reads return.
 */
using FunctionLibrary.SAFWrapping;
using System;
using SolrolinLogging = Solrolin.Framework.Core.Logging;

namespace DORSAVEL.XCT.ASC.Logging
{
    internal class ServiceProxy : SAFWrapperProvider
    {
        private static ILogging m_sLogging = null;

        internal static ILogging Logging
        {
            get
            {
                if (m_sLogging == null)
                {
                    try
                    {
                        m_sLogging = New<ILogging>("XCT.ASC.Logging");
                    }
                    catch (Exception ex)
                    {
                        // A creation failure is logged rather than rethrown, so the getter returns
                        // null and tries again on the next read.
                        SolrolinLogging.DefaultApplicationLog.AddEntry(ex.ToString(), SolrolinLogging.MessageType.Error);
                    }
                }

                return m_sLogging;
            }
        }
    }
}
