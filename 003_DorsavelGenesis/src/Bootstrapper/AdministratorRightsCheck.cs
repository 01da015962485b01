/*
 * Tests whether the current Windows user is in the built-in Administrators role and records the
 * outcome on the check. On failure it sets an Error result and logs the failure both as plain text
 * and in the default translation. It also adds the localized blocker message to the shared
 * configuration list, unless an identical text is already there, so repeated runs add it only
 * once.
 */
#region Usings
using System.Security.Principal;
using Dorsavel.Genesis.BootstrapperConfiguration;
using static DORSAVEL.GENESIS.Logger.LogWriter;
#endregion

namespace DORSAVEL.GENESIS.Bootstrapper
{
    internal class AdministratorRightsCheck : PackageIndependentCheck
    {
        #region Implementation of ICheck
        internal override void Deserialize(object rootDataModelObject)
        {
            // Nothing to do yet
        }

        internal override void Execute()
        {
            InitializeCheckResult();
            var current = WindowsIdentity.GetCurrent();
            var wp = new WindowsPrincipal(current);
            // The account name is recorded before the role test, so it is set on both the success
            // and the failure path.
            SetUserId(current.Name);
            if (!wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
                Result = ECheckResult.Error;
                ResultMessage = "You have no administrative rights.";
                WriteLogError(ResultMessage);
                string message = LocaleManager.GetBestTranslation("AdminRightsNotAvailable.Text");
                if (!BootstrapperConfiguration.BlockerCheckMessages.Contains(message))
                {
                    BootstrapperConfiguration.BlockerCheckMessages.Add(message);
                }
                
                WriteLogError(LocaleManager.GetDefaultTranslation("AdminRightsNotAvailable.Text"));
                return;
            }
            WriteLogInfo("You have administrative rights.");
            Result = ECheckResult.Success;
        }
        #endregion		
    }
}
