using System.Collections.Generic;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    /// <summary>
    /// Offers packages and deploys the selected one.
    /// </summary>
    public interface IPackageDeployService
    {
        /// <summary>
        /// The same instances on every call.
        /// </summary>
        IEnumerable<IPackage> AvailablePackages { get; }

        IWizardViewModel DeploySettingsViewModel { get; }

        IWizardViewModel SecuritySettingsViewModel { get; }

        void SelectPackage(IPackage package);

        /// <summary>
        /// The messages of the selected package's missing preconditions.
        /// </summary>
        IEnumerable<string> ValidatePackagePreconditions();

        void Validate(IPackageProgress progress);

        void Deploy(IPackageProgress progress);
    }
}
