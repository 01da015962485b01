/*
 * Finds MSI installations of a product and keeps their versions for derived checks to evaluate.
 * SearchInstallations looks products up by ProductCode unless that code equals the braced empty
 * GUID, in which case it asks for products related to the UpgradeCode; the chosen criterion is
 * used only to word the failure message. The found versions go into ProductInstalledVersions, and
 * the result becomes Success when at least one exists, otherwise NotExecutable with a message
 * naming the code that was searched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using Microsoft.Deployment.WindowsInstaller;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Base class for checks that need to find MSI installations based on it's
    /// ProductCode or UpgradeCode.
    /// </summary>
    internal abstract class BaseMSICheck : Check
    {
        protected string MSIProductCode
        {
            get;
            set;
        }

        protected string MSIUpgradeCode
        {
            get;
            set;
        }
        private ESearchCriteria SearchCriteria
        {
            get;
            set;
        }

        internal List<Version> ProductInstalledVersions
        {
            get;
            set;
        }

        internal virtual void SearchInstallations()
        {
            IEnumerable<ProductInstallation> productInstallations;

            // This is an exact string comparison against the lowercase braced form
            // {00000000-0000-0000-0000-000000000000}, so only that exact text selects the
            // UpgradeCode search; any other casing or format goes to the ProductCode search.
            if (MSIProductCode != "{" + Guid.Empty.ToString() + "}")
            {
                SearchCriteria = ESearchCriteria.ProductCode;
                productInstallations = ProductInstallation.GetProducts(MSIProductCode, // MSI ProductCode
                    "s-1-1-0",  // Everyone
                    UserContexts.All);
            }
            else
            {
                SearchCriteria = ESearchCriteria.UpgradeCode;
                productInstallations = ProductInstallation.GetRelatedProducts(MSIUpgradeCode);
            }

            ProductInstalledVersions = productInstallations.Select(installedProduct => installedProduct.ProductVersion).ToList();

            if (ProductInstalledVersions.Count > 0)
            {
                Result = ECheckResult.Success;
            }
            else
            {
                Result = ECheckResult.NotExecutable;

                if (SearchCriteria == ESearchCriteria.ProductCode)
                {
                    ResultMessage = "No Installations with MSIProductCode '" + MSIProductCode + "' found.";
                }
                else
                {
                    ResultMessage = "No Installations with MSIUpgradeCode '" + MSIUpgradeCode + "' found.";
                }
            }
        }
        [Serializable]
        private enum ESearchCriteria
        {
            ProductCode,
            UpgradeCode
        }
    }
}
