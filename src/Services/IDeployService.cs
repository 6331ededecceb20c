/*
 * Contract for a service that deploys packages and removes applications. Callers choose what to
 * act on with SelectPackage or SelectApplication, and IsDeployPossible and IsRemovePossible expose
 * whether each action is available. Validate, Deploy and Remove each report through an IProgress.
 * The service also exposes wizard view models for the settings pages and clipboard copying for the
 * validation and progress logs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Contracts;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Applications.Services
{
    public interface IDeployService
    {
        bool IsDeployPossible { get; }
        bool IsRemovePossible { get; }
        ICommand CopyValidationLogToClipboardCommand { get; }
        ICommand CopyProgressLogToClipboardCommand { get; }
        /// <summary>
        /// Settable delegates for copying the two logs, in addition to the read-only commands
        /// above.
        /// </summary>
        Action CopyProgressLogToClipboard { get; set; }
        Action CopyValidationLogToClipboard { get; set; }

        IEnumerable<IPackage> AvailablePackages { get; }
        IEnumerable<IApplication> RemovableApplications { get; }

        void SelectPackage(IPackage package);
        void SelectApplication(IApplication application);

        IWizardViewModel DeploySettingsViewModel { get; }
        IWizardViewModel SecuritySettingsViewModel { get; }
        IWizardViewModel RemoveSettingsViewModel { get; }

        void Validate(IProgress progress);

        void Deploy(IProgress progress);

        void Remove(IProgress progress);
    }
}
