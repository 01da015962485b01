/*
 * Lets the user pick configurations from a set of descriptors, then opens the project file at
 * FilePath with the chosen ids through the business-layer open command. More than one descriptor
 * shows a selection dialog, exactly one is taken without asking, and none opens the file with an
 * empty selection. The opened project is marked temporary and is available afterwards through
 * OpenedProject. Its IsETKUsed flag records whether any chosen model name lacks both "xetk" and
 * "fetk".
 */
using System;
using System.Collections.Generic;

using Solrolin.Framework.Core.Commands;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;

using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.UIP.Project
{
    public class ConfigurationSelectionCmd : IConfigurationSelectionCmd
    {
        #region IConfigurationSelectionCmd
        /// <summary>
        /// Candidates set through Descriptors; null or empty skips the selection dialog.
        /// </summary>
        private List<ConfigurationDescriptor> descriptors;
        private IProject _project;
        protected string filePath;

        /// <summary>
        /// Passed on unchanged to the open command as ApplyProjectExtension.
        /// </summary>
        bool _applyProjectConfigurationExtension;
        public void ApplyProjectConfigurationExtension(bool apply)
        {
            _applyProjectConfigurationExtension = apply;
        }


        private System.Windows.Forms.Form _parent;
        public void SetDialogParent(System.Windows.Forms.Form parent)
        {
            _parent = parent;
        }

        public List<ConfigurationDescriptor> Descriptors
        {
            set
            {
                descriptors = value;
            }
        }

        public IProject OpenedProject
        {
            get
            {
                return _project;
            }
        }
        #endregion

        #region ICommand Members

        public void Run()
        {
            List<UInt64> eTkIds = new List<UInt64>();

            // Becomes true if any chosen model name, compared in lower case, contains neither
            // "xetk" nor "fetk". For example, "XETK-S20" leaves it false and "ETK7" sets it.
            bool project_contains_models_which_require_ip_address = false;
            if (descriptors != null && descriptors.Count > 1)
            {
                IConfigurationSelectionForm form = SAFWrapperProvider.New<IConfigurationSelectionForm>("XCT.GUI.ConfigurationSelectionForm");
                // If the form cannot be created, nothing is selected and the project is still
                // opened with an empty id list.
                if (form != null)
                {
                    form.Descriptors = descriptors;
                    if((_parent != null ? form.ShowDialog(_parent) : form.ShowDialog()) == System.Windows.Forms.DialogResult.OK)
	                {
                        foreach (ConfigurationDescriptor descriptor in form.SelectedConfigurations)
                        {
                            string lowerTargetName = descriptor.ModelName.ToLower();
                            if (!lowerTargetName.Contains("xetk") && !lowerTargetName.Contains("fetk"))
                            {
                                project_contains_models_which_require_ip_address = true;
                            }
                            eTkIds.Add(descriptor.ETK_XETK_ID);
                        }
                    }
                    else
                    {
                        // Any dialog result other than OK aborts: no project is opened and
                        // OpenedProject keeps its previous value.
                        return;
                    }
                }
            }
            else if (descriptors != null && descriptors.Count == 1)
            {
                string lowerTargetName = descriptors[0].ModelName.ToLower();
                if (!lowerTargetName.Contains("xetk") && !lowerTargetName.Contains("fetk"))
                {
                    project_contains_models_which_require_ip_address = true;
                }
                eTkIds.Add(descriptors[0].ETK_XETK_ID);
            }

            var openCmd = SAFWrapperProvider.New<DORSAVEL.XCT.BLW.Project.IOpenProjectCmd>("XCT.BLW.OpenProjectCmd");
            if (openCmd is IFilePathAssignment)
            {
                openCmd.FilePath = filePath;
            }
            openCmd.UseHardwareFeatures = true;
            openCmd.ApplyProjectExtension = _applyProjectConfigurationExtension;
            openCmd.SelectedRefIds = eTkIds;
            openCmd.Run();
            _project = openCmd.Project;
            // Marked temporary, so CloseProjectCmd asks for a name and path before saving it when
            // it is modified.
            _project.IsTemporary = true;
            _project.ProjectData.DistabConfiguration.IsETKUsed = project_contains_models_which_require_ip_address;
        }

        #endregion

        #region IFilePathAssignment Members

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

        #endregion

    }

}
