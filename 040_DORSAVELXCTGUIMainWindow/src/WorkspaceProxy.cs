using System;

using Solrolin.Framework.Core;

namespace DORSAVEL.XCT.GUI.MainWindow
{
    /// <summary>
    /// Hides the access to the workspace
    /// </summary>
    internal class WorkspaceProxy
    {
        //Statics
        static private BLC.Project.IWorkspace m_sWorkspace = null;

        /// <summary>
        /// Resolved lazily on first access and cached for all later calls.
        /// </summary>
        internal static BLC.Project.IWorkspace Workspace
        {
            get
            {
                //First try?
                if(m_sWorkspace == null)
                {
                    // A failed lookup is logged and swallowed, leaving the field null so the next
                    // access tries again.
                    try
                    {
                        //Get the workspace
                        m_sWorkspace = SAF.Try<BLC.Project.IWorkspace>("XCT.BLC.Workspace");
                    }
                    catch (Exception exc)
                    {
                        //Log entry
                        ServiceProxy.Logging.AddEntry(exc);
                    }
                }//if

                // Can be null when the lookup failed or returned nothing; callers must check.
                return m_sWorkspace;
            }//get
        }//property Workspace
    }//class WorkspaceProxy
}//ns
