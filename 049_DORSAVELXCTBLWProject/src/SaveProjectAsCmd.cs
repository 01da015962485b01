/*
 * Saves an assigned project to an assigned file path. Callers set Project and FilePath before Run.
 * If either is missing, Run does nothing, and a failing save is logged rather than thrown.
 */
using System;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class SaveProjectAsCmd : ICommand, DORSAVEL.XCT.BLC.Project.IFilePathAssignment, DORSAVEL.XCT.BLC.Project.IProjectAssignment
    {
        #region Members
        protected string m_strFilePath;
        protected DORSAVEL.XCT.BLC.Project.IProject m_pProject;
        #endregion
        #region ICommand Member
        public void Run()
        {
            try
            {
                // A null or empty path is treated the same as no path.
                if(m_pProject != null &&
				string.IsNullOrEmpty(m_strFilePath) == false)
				{
					// Unlike SaveProjectCmd, which calls Save without arguments, this call passes
					// the new path.
					m_pProject.Save(m_strFilePath);
				}
			}
			catch (Exception pException)
			{
				ServiceProxy.Logging.AddEntry(pException);
			}
		}
        #endregion
        #region IFilePathAssignment Member
        public string FilePath
        {
            get
            {
                return m_strFilePath;
            }
            set
            {
                m_strFilePath = value;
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
