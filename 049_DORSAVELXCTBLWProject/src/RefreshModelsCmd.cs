/*
 * Rebuilds the workspace's list of supported device models from the XML files in two folders. Run
 * first derives the model folder, schema file and group file paths, sets the schema for validation
 * and loads the group file. It then reads every valid XML file in each folder into a model and
 * classifies it, leaving out files for three device variants while their feature toggles are off.
 * Loaded models whose identifiers are not yet in the workspace are added, and models no longer
 * found in the folders are removed. Both steps are bracketed by the workspace's modification
 * calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuaneRix.FeatureToggle;
using FunctionLibrary;
using Interop.Asap1bAccess;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.ErrorHandling;
using Solrolin.Framework.Services.ResourceService;


namespace DORSAVEL.XCT.BLW.Project
{
    public class RefreshModelsCmd : ICommand
    {
        #region Constants
        private const string c_strModelDirectory = "Devices\\\\Models";
        #endregion
        #region Members
        /// <summary>
        /// Set by InitMembers: strRootDir ends up as the model folder, not the application root,
        /// and the other two fields are files inside it.
        /// </summary>
        private string strRootDir;
        private string modelSchemaFile;
        private string modelGroupFile;
        #endregion
        #region ICommand Member
        public void Run()
        {
            ServiceProxy.Logging.AddEntry("Begin to search for supported device models.", ASC.Logging.LoggingLevel.Activities);
            List<DORSAVEL.XCT.BLC.Project.IModel> loadedModels = new List<DORSAVEL.XCT.BLC.Project.IModel>();
                
            // Must run before ModelsPath and the schema and group files are used, because all
            // three read the fields it sets.
            this.InitMembers();
            List<String> modelDirectories = this.ModelsPath;

            XmlFunctions.SetSchema(this.modelSchemaFile);
            IModelGroupHandler modelGroupHndlr = SAF.New<IModelGroupHandler>("XCT.BLC.ModelGroupHandler");
            modelGroupHndlr.Initialize(this.modelGroupFile);

            FeatureToggle ktToggle = new FeatureToggle("ETKSW_219_FETKT4");
            FeatureToggle ksToggle = new FeatureToggle("ETKSW_219_FETKS4");
            FeatureToggle xetkSToggle = new FeatureToggle("ETKUS_701_XETKS23");

            // Directory.GetFiles throws for a missing folder and nothing in Run catches it, so Run
            // then ends before the workspace modification begins.
            foreach (String modelDirectory in modelDirectories)
            {
                foreach (String xmlFile in Directory.GetFiles(modelDirectory, "*.xml"))
                {
                    if (XmlFunctions.IsXmlValid(xmlFile))
                    {
                        IModel model = WorkspaceProxy.Workspace.Models.Create(null);

                        // While a toggle is off, any file whose full path contains that variant's
                        // marker is skipped before it is opened.
                        if (ktToggle.Value == false)
                        {
                            if (xmlFile.Contains("FETK-T4.0"))
                            {
                                continue;
                            }
                        }

                        if (ksToggle.Value == false)
                        {
                            if (xmlFile.Contains("FETK-S4.0"))
                            {
                                continue;
                            }
                        }

                        if (xetkSToggle.Value == false)
                        {
                            if (xmlFile.Contains("XETK-S23.0"))
                            {
                                continue;
                            }
                        }

                        model.ModelData.Open(xmlFile);
                        modelGroupHndlr.ClassifyModel(model.ModelData);
                        loadedModels.Add(model);
                    }
                }
            }

            WorkspaceProxy.Workspace.Models.ModificationController.BeginModification();
            foreach (var loadedModel in loadedModels)
            {
                // When the workspace already holds a model with this identifier, the existing
                // instance is kept and the newly read one is dropped.
                if (WorkspaceProxy.Workspace.Models.Find(loadedModel.Identifier) == null)
                {
                    WorkspaceProxy.Workspace.Models.Add(loadedModel);
                }
            }

            // Runs after the adds, so it compares the workspace against all loaded models by
            // identifier.
            this.RemoveUninstalledModels(loadedModels);
            WorkspaceProxy.Workspace.Models.ModificationController.EndModification();
            ServiceProxy.Logging.AddEntry("Searched for supported device models.", ASC.Logging.LoggingLevel.Activities);
        }

        private void RemoveUninstalledModels(List<DORSAVEL.XCT.BLC.Project.IModel> pLoadedModels)
        {
            // Models are collected first and removed afterwards so that the workspace collection
            // is not changed while the foreach is enumerating it.
            List<DORSAVEL.XCT.BLC.Project.IModel> lstModelsToBeDeleted = new List<DORSAVEL.XCT.BLC.Project.IModel>();

            foreach (var existingModel in WorkspaceProxy.Workspace.Models)
            {
                if (!this.IsInList(existingModel, pLoadedModels))
                {
                    lstModelsToBeDeleted.Add(existingModel);
                }
            }

            foreach (var model in lstModelsToBeDeleted)
            {
                WorkspaceProxy.Workspace.Models.Remove(model);
            }
        }

        /// <summary>
        /// Performs a linear search by Identifier. It keeps scanning after a match, returns true if
        /// any item matches, and returns false for an empty list.
        /// </summary>
        private bool IsInList(IModel pModel, List<IModel> pModelList)
        {
            bool result = false;
            foreach (var item in pModelList)
            {
                if (item.Identifier == pModel.Identifier)
                {
                    result = true;
                }
            }
            return result;
        }

        #endregion

        #region Private Methods
        private void InitMembers()
        {
            Char[] cTrim = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Trailing separators are trimmed and exactly one is added back before combining, so
            // C:\Tool\ and C:\Tool both become C:\Tool\ ahead of the model subfolder.
            strRootDir = FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.Root).TrimEnd(cTrim);
            strRootDir = strRootDir + Path.DirectorySeparatorChar;
            strRootDir = Path.Combine(strRootDir, RefreshModelsCmd.c_strModelDirectory);
            modelSchemaFile = Path.Combine(strRootDir, "DeviceModel.xsd");
            modelGroupFile = Path.Combine(strRootDir, "DeviceModelGroups.grp");
        }

        private List<String> ModelsPath
        {
            get
            {
                List<String> modelDirectories = new List<String>();
                modelDirectories.Add(strRootDir);

                IXCTHelperClass iXCT_helpr = new XCTHelperClassClass();
                // The second folder comes from the location the helper reports for etkc_1b.dll.
                // The suffix is joined by plain string concatenation, so the returned path needs a
                // trailing separator to form a valid folder.
                String folderpath = iXCT_helpr.Get_FolderPath("etkc_1b.dll");
                folderpath += "XML\\models";
                modelDirectories.Add(folderpath);

                return modelDirectories;
            }
        }

        #endregion
    }
}
