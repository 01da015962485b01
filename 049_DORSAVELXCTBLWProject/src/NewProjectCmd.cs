/*
 * Creates a new project from a set of device models and saves it to a file. Callers fill FilePath,
 * Models and optionally ProjectName, and set a controller name through the explicit
 * IControllerAssignment interface, then call Run. Run asks the workspace for a new project and
 * builds it from the models and the controller name. Only when the result is not empty does it
 * give the project default identification, save it to FilePath and flag it temporary. The created
 * project is purged in either case, and exceptions are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using Solrolin.Framework.Core.Commands;
using System.IO;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLW.Project
{
    public class NewProjectCmd : ICommand, IFilePathAssignment, IModelListAssignment, IProjectNameAssignment, IControllerAssignment
    {
        #region Members
        protected string m_strProjectName;
        protected string m_strFilePath;
        protected ICollection<DORSAVEL.XCT.BLC.Project.IModel> m_pModels;
        #endregion
        #region ICommand Member
        public void Run()
        {
            try
            {
                // Nothing happens without a model collection and a non-empty file path; an empty
                // model collection still passes this check.
                if(Models != null &&
                    string.IsNullOrEmpty(FilePath) == false)
                {
                    ServiceProxy.Logging.AddEntry
                    (string.Format
                    (
                        "Begin to create the new project \"{0}\" located at \"{1}\".",
                        (string.IsNullOrEmpty(ProjectName) ? "..." : ProjectName),
                        FilePath
                    ), ASC.Logging.LoggingLevel.Activities);

                    DORSAVEL.XCT.BLC.Project.IProject pProject = WorkspaceProxy.Workspace.Projects.New(ProjectName);
                    pProject.Create(Models, _controllerName);

                    if (!pProject.IsEmpty())
                    {
                        pProject.ProjectData.ProjectIdentification.SetDefault();
                        pProject.Save(FilePath);
                        pProject.IsTemporary = true;

                        ServiceProxy.Logging.AddResourceEntry
                        (
                            "Text.Project.Created",
                            ASC.Logging.LoggingLevel.Information,
                            pProject.Name,
                            pProject.FilePath
                        );
                    }
                    // Runs whether or not the project was saved, so an empty project is purged as
                    // well.
                    pProject.Purge();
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
        #region IModelListAssignment Member
        public ICollection<DORSAVEL.XCT.BLC.Project.IModel> Models
        {
            get
            {
                return m_pModels;
            }
            set
            {
                m_pModels = value;
            }
        }
        #endregion
        #region IProjectNameAssignment Member
        public string ProjectName
        {
            get
            {
                // Falls back to the file name without its extension; for example, FilePath
                // C:\Work\Bench.prj gives Bench. With neither a name nor a path set, the result is
                // an empty string.
                if(string.IsNullOrEmpty(m_strProjectName))
                {
                    if(string.IsNullOrEmpty(m_strFilePath))
                    {
                        return "";
                    }
                    return Path.GetFileNameWithoutExtension(m_strFilePath);
                }
                return m_strProjectName;
            }
            set
            {
                m_strProjectName = value;
            }
        }
        #endregion

        #region IControllerAssignment Member

        /// <summary>
        /// Written only through the explicit interface property, so it can be set only via an
        /// IControllerAssignment reference. It stays null when never set and is passed to Create as
        /// it is.
        /// </summary>
        string _controllerName;
        string IControllerAssignment.ControllerName
		{
            set { this._controllerName = value; }
        }

        #endregion
    }
}
