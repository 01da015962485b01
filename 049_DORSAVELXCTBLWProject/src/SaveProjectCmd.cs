/*
 * Saves an assigned project through its parameterless Save, so no target path is passed from here.
 * Without a project Run does nothing, and exceptions are logged and swallowed.
 */
using System;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class SaveProjectCmd : ICommand, DORSAVEL.XCT.BLC.Project.IProjectAssignment
    {
        #region Members
        protected DORSAVEL.XCT.BLC.Project.IProject m_pProject;
        #endregion
        #region ICommand Member
        public void Run()
        {
            try
            {
                if(m_pProject != null)
                {
                    m_pProject.Save();
                }
			}
			catch (Exception pException)
			{
				ServiceProxy.Logging.AddEntry(pException);
			}
		}
        #endregion
        #region IProjectAssignment Member
        public DORSAVEL.XCT.BLC.Project.IProject Project
        {
            get
            {
                return m_pProject;
            }
            set
            {
                m_pProject = value;
            }
        }
        #endregion
    }
}
