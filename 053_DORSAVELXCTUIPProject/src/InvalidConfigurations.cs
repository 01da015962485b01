/*
 * Checks a project's configurations and, if one is invalid, asks the user with a Yes/No error
 * dialog whether to go on. The dialog shows the project name, the offending configuration and a
 * localized reason. A true result means go on: either nothing is invalid or the user answered Yes.
 * False means the user answered No or closed the dialog another way. The list overload finds the
 * first project with an invalid configuration and lets that single dialog decide for the whole
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.UIP.Project
{
    class InvalidConfigurations
    {
        internal static bool CheckConfigurations(IProject pProject)
        {
            string configId = null;

            // configId receives the name of the offending configuration and is only used when the
            // result is not None.
            var invalidType = CheckProjectValidity(pProject, out configId);
            if (invalidType != EInvalidtyType.None)
            {
                String strCaption = null;

                IMessageFormExtended invalidConfigurationForm = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");


                invalidConfigurationForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Title");

                strCaption = String.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Caption"), pProject.Name);
                invalidConfigurationForm.Caption = strCaption;

                // The message template gets the configuration name as {0} and the localized reason
                // for the invalidity type as {1}.
                invalidConfigurationForm.Message = (String.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfiguration.Message"), configId, GetString(invalidType)));
                invalidConfigurationForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Error");
                invalidConfigurationForm.Buttons = MessageBoxButtons.YesNo;

                DialogResult dlgResult = invalidConfigurationForm.ShowDialog();
                if (dlgResult == DialogResult.Yes)
                {
                    // Do not save anything
                    return true;
                }
                return false;
            }
            // Configurations are valid
            return true;
        }

        internal static bool HasInvalidConfigurations(IProject pProject)
        {
            string configId = null;

            var invalidType = CheckProjectValidity(pProject, out configId);
            return invalidType != EInvalidtyType.None;
        }

        internal static bool CheckConfigurations(IEnumerable<IProject> projectList)
        {
            // Projects after the first invalid one are neither checked nor shown; an empty list
            // yields true.
            foreach (var prj in projectList)
            {
                if (HasInvalidConfigurations(prj))
                {
                    return CheckConfigurations(prj);
                }
            }

            return true;
        }

        internal static string GetString(EInvalidtyType type)
        {
            // The resource key is built from the enum member's name, so a member named X reads the
            // key "Text.A2LExport.InvalidProject.X" and every member needs such an entry.
            return ServiceProxy.ResourceService.LoadString("Text.A2LExport.InvalidProject." + type.ToString());
        }

        internal static EInvalidtyType CheckProjectValidity(IProject project, out String invalidConfigName)
        {
            return project.CheckProjectValidity( true, out invalidConfigName);
        }

    }
}
