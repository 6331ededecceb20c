using System.Collections.Generic;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    /// <summary>
    /// Offers deployed applications and removes the selected one.
    /// </summary>
    public interface IApplicationRemoveService
    {
        /// <summary>
        /// The same instances on every call.
        /// </summary>
        IEnumerable<IApplication> RemovableApplications { get; }

        IWizardViewModel RemoveSettingsViewModel { get; }

        void SelectApplication(IApplication application);

        /// <summary>
        /// The messages of the selected application's missing preconditions.
        /// </summary>
        IEnumerable<string> ValidateApplicationPreconditions();

        void Remove(IPackageProgress progress);
    }
}
