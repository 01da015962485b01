/*
 * Holds the project identification string and copies it to and from the PROJECT_ID field of
 * ETK_XETK_DATA. It also validates the string and can build a default from a configuration's model
 * name. Setting the string through IdentificationString rechecks it and marks the object modified,
 * while Populate stores it without doing either. Valid reflects the errorText left by the last
 * check that ran.
 */
using System;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    public class ProjectIdentification : Modifiable, IProjectIdentification
    {
        /// <summary>
        /// Identifiers longer than 64 characters fail the check; exactly 64 passes.
        /// </summary>
        private const int MAX_VALID_LENGTH = 64;

        private string projectIdentification;
        private ProjectData projectData;

        #region Errortext
        private string errorText;
        #endregion

        /// <summary>
        /// Inits the instance of the <see cref="ProjectIdentification"/> class.
        /// </summary>
        /// <param name="projectData">The project data.</param>
        public ProjectIdentification(ProjectData projectData)
        {
            this.projectData = projectData;
            ModificationController.Parent = projectData;
        }

        #region IProjectIdentification
        public string IdentificationString
        {
            get { return projectIdentification; }
            set 
            { 
                // Assigning the same value does nothing, so neither the check nor the modified
                // flag fires.
                if(projectIdentification != value)
                {
                    projectIdentification = value;
                    PlausibilityCheck();
                    ModificationController.Modified = true;
                }
            }
        }

        public void ExtractData(ETK_XETK_DATA ohiData)
        {
            ohiData.PROJECT_ID = projectIdentification;
        }

        public void Populate(ETK_XETK_DATA ohiData)
        {
            // Bypasses the setter, so no check runs and the object is not marked modified.
            // ProjectData.Populate runs PlausibilityCheck afterwards.
            projectIdentification = ohiData.PROJECT_ID;
        }

        #region ErrorText
        /// <summary>
        /// Returns null, if everything works fine.
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            
        }
        #endregion

        public void SetDefault()
        {
            // Does nothing without a project or configurations. Otherwise it uses the first
            // configuration whose model supports identification, giving text like
            // modelname-YYYY-MM-DD with a lower-cased model name and two-digit month and day, or
            // null when no configuration supports it.
            if(projectData.Project != null && projectData.Project.Configurations.Count > 0)
            {
                IConfiguration supportingConfiguration = GetSupportingConfiguration(projectData.Project);
                if (supportingConfiguration != null)
                {
                    DateTime time = DateTime.Now;
                    IdentificationString = string.Format("{0}-{1}-{2:00}-{3:00}", 
                        supportingConfiguration.ModelData.ModelName.ToLower(), time.Year, time.Month, time.Day);   
                }
                else
                {
                    IdentificationString = null;
                }
            }
        }

        private IConfiguration GetSupportingConfiguration(IProject project)
        {
            foreach(IConfiguration config in project.Configurations)
            {
                IModelData modelData = config.ModelData;
                if (modelData != null && modelData.VisualParameters.ProjectIdentification.Supported)
                {
                    return config;
                }
            }

            return null;
        }

        #endregion

        public void PlausibilityCheck()
        {
            // The previous error is kept, so an unchanged error is not logged again on every
            // check.
            var oldError = errorText;
            // While checks are suppressed, errorText keeps its old value and Valid does not
            // change.
            if (PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                using (new CategoryManager(Categories.ProjectIdentification))
                {
                    errorText = null;
                    // A null or empty identifier only clears the error. Length is tested before
                    // the semicolon, so a too-long string containing ';' reports just the length
                    // error.
                    if (string.IsNullOrEmpty(projectIdentification))
                        return;
                    else if (projectIdentification.Length > MAX_VALID_LENGTH)
                        errorText = string.Format(ServiceProxy.ResourceService.LoadString("Text.ProjectIdentification.TooLong"), MAX_VALID_LENGTH);
                    else if (projectIdentification.IndexOf(';') >= 0)
                        errorText = ServiceProxy.ResourceService.LoadString("Text.ProjectIdentification.SemiColon");

                    if (!string.IsNullOrEmpty(errorText) && !string.Equals(errorText, oldError))
                        ServiceProxy.Logging.AddEntry(errorText, LoggingLevel.Error);
                }
            }
        }

        public IProjectData ProjectData
        {
            get { return projectData; }
        }

        public bool Valid
        {
            get
            {
                return string.IsNullOrEmpty(errorText);
            }
        }
    }
}
