using System;
using System.Collections.Generic;
using FunctionLibrary;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to import an A2L file.
    /// </summary>
    class ImportA2lFileCmd : IImportA2LFileCmd
    {
        protected string filePath;
        private string projectFilePath;

        private IA2LParser _a2lParser;

        /// <summary>
        /// Gets the path pointing to the project file that was created by the command.
        /// </summary>
        public string ProjectFilePath
        {
            get { return projectFilePath; }
        }

        /// <summary>
        /// List containing the descriptors of the measurement configurations defined in 
        /// the A2L file.
        /// </summary>
        private List<ConfigurationDescriptor> descriptors;

        /// <summary>
        /// Gets a list containing the descriptors of the measurement configurations defined in 
        /// the A2L file.
        /// </summary>
        public List<ConfigurationDescriptor> Descriptors
        {
            get { return descriptors; }
        }

        /// <summary>
        /// Starts the import process of the A2L file.
        /// </summary>
        public void Run()
        {
            // An empty path does nothing and leaves ProjectFilePath and Descriptors null. The
            // temporary project file is written before the descriptors are checked, so it exists
            // even when the import is rejected.
            try
            {
                // Check input parameters
                if (!string.IsNullOrEmpty(filePath))
                {
                    // Create a path for temporary project
                    projectFilePath = TempFiles.GetNewTempFilePath();
                    _a2lParser = Solrolin.Framework.Core.SAF.New<IA2LParser>("XCT.BLC.A2LParser");
                    _a2lParser.CreateProjectFile(filePath, projectFilePath);
                    ServiceProxy.Logging.AddResourceEntry("Text.A2LImport.WorkspaceFileWritten", LoggingLevel.Info, projectFilePath);

                    // Get measurement configuration descriptors of project A2L
                    descriptors = _a2lParser.GetConfigurationDescriptors();
                    if (descriptors.Count == 0)
                    {
                        // An A2L file without any measurement configuration is rejected, even
                        // though its project file has already been written.
                        throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.A2LImport.NoValidConfigurationFound"));
                    }
                }
            }
            catch (Exception)
            {
                // A failure before the parser is created, such as in temp path creation, reaches
                // this line with _a2lParser still null.
                if (!string.IsNullOrWhiteSpace(_a2lParser.DisplayErrorMessage))
                {
                    // When the parser has a readable error message, that message replaces the
                    // original exception.
                    throw new System.ApplicationException(_a2lParser.DisplayErrorMessage);
                }
                throw;
            }
        }

        /// <summary>
        /// Gets or sets the to the A2L file.
        /// </summary>
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
            }
        }
    }
}
