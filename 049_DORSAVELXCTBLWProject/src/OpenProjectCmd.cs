/*
 * Opens a project file into the workspace and exposes the opened project through the Project
 * property. Callers set FilePath and the write-only options, call Run, and then read Project.
 * Project is null when no path was given or when opening failed with an ordinary exception.
 */
using FunctionLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class OpenProjectCmd : DORSAVEL.XCT.BLW.Project.IOpenProjectCmd
    {
        private DORSAVEL.XCT.BLC.Project.IProject createdProject = null;

        #region Members
        protected string m_strFilePath;
        private bool useHardwareFeatures;
        private List<ulong> etkXetkRefIds;
        private bool applyProjectExtension;
        #endregion

        #region IOpenProjectCmd Member
        public bool UseHardwareFeatures
        {
            set { this.useHardwareFeatures = value; }
        }

        public bool ApplyProjectExtension
        {
            set { this.applyProjectExtension = value; }
        }

        public DORSAVEL.XCT.BLC.Project.IProject Project
        {
            get { return this.createdProject; }
        }
        public List<ulong> SelectedRefIds
        {
            set { this.etkXetkRefIds = value; }
        }
        #endregion

        #region ICommand Member
        public void Run()
        {
            try
            {
                // Cleared first so that Project never returns a project from an earlier run.
                this.createdProject = null;
                if (string.IsNullOrEmpty(m_strFilePath) == false)
                {
                    // The workspace project is named after the file; for example, Bench.prj
                    // becomes Bench.
                    string strProjectName = Path.GetFileNameWithoutExtension(m_strFilePath);
                    createdProject = WorkspaceProxy.Workspace.Projects.New(strProjectName);
                    createdProject.Open(this.m_strFilePath, useHardwareFeatures, applyProjectExtension, etkXetkRefIds);
                    // Cleared after Open so that the freshly loaded project does not count as
                    // changed.
                    createdProject.ModificationController.Modified = false;
                }
            }
            catch (DisplayableException)
            {
                // Passed to the caller without logging. createdProject is not cleared here and may
                // still hold the partly opened project.
                throw;
            }
            catch (Exception pException)
            {
                this.createdProject = null;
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
    }
}
