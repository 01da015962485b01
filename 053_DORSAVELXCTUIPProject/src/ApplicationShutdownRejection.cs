using System;
using Solrolin.Framework.Core;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// Carries the reason reported to the framework when a shutdown request is rejected.
    /// </summary>
    public class ApplicationShutdownRejection : IFrameworkApplicationShutdownRejection
    {
        /// <summary>
        /// Holds the reason text exactly as passed to the constructor or setter; null is accepted
        /// and stored unchanged.
        /// </summary>
        private String m_strMessage;

        /// <summary>
        /// constrcutor
        /// </summary>
        /// <param name="strMessage">message why the request has been rejected</param>
        public ApplicationShutdownRejection(String strMessage)
        {
            m_strMessage = strMessage;
        }

        /// <summary>
        /// gets or sets the message why the request has been rejected
        /// </summary>
        public string Message
        {
            get
            {
                return m_strMessage;
            }
            set
            {
                m_strMessage = value;
            }
        }

    }
}
