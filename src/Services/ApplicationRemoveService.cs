/*
 * Lists the deployed directories recorded in one environment setting, lets the wizard select one,
 * checks that it still exists and deletes it with progress. The list is built once in the
 * constructor. SelectApplication must run before ValidateApplicationPreconditions or Remove, which
 * use the selected Name as the directory path. The static read and save helpers are shared with
 * PackageDeployService, which adds entries to the same setting; neither helper writes the settings
 * file itself, since SaveSetting only changes memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Applications.Models;
using Scada.WebEngine.DeploymentTool.Applications.Properties;
using Scada.WebEngine.DeploymentTool.Applications.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Applications.Services
{
    /// <summary>
    /// Offers the deployed applications recorded in the environment settings and deletes the
    /// directory of the selected one.
    /// </summary>
    [Export(typeof(IApplicationRemoveService))]
    internal class ApplicationRemoveService : IApplicationRemoveService
    {
        #region private fields

        /// <summary>
        /// The setting holds the deployed directories, separated by Path.PathSeparator.
        /// </summary>
        internal const string DeployedApplicationsSetting = "DeployedApplications";

        private readonly IEnvironmentService _environmentService;
        private readonly RemoveSettingsViewModel _removeSettingsViewModel;
        /// <summary>
        /// Remove does not update this list, so a removed entry stays listed in this instance.
        /// </summary>
        private readonly List<DeployedApplication> _removableApplications;
        private IApplication _selectedApplication;

        #endregion



        #region Ctor

        [ImportingConstructor]
        public ApplicationRemoveService(IEnvironmentService environmentService, RemoveSettingsViewModel removeSettingsViewModel)
        {
            _environmentService = environmentService;
            _removeSettingsViewModel = removeSettingsViewModel;
            // Read once, so that DeployService finds the same instances on every call.
            _removableApplications = GetDeployedApplications(environmentService)
                .Select(directory => new DeployedApplication(directory)).ToList();
        }

        #endregion



        #region public methods

        public IEnumerable<IApplication> RemovableApplications
        {
            get { return _removableApplications; }
        }

        public IWizardViewModel RemoveSettingsViewModel
        {
            get { return _removeSettingsViewModel; }
        }

        public void SelectApplication(IApplication application)
        {
            _selectedApplication = application;
            // The application's Name is its directory, so this is the path the page shows.
            _removeSettingsViewModel.Directory = application.Name;
        }

        public IEnumerable<string> ValidateApplicationPreconditions()
        {
            // No messages when the directory exists; otherwise one message naming it.
            if (Directory.Exists(_selectedApplication.Name))
                return new string[0];

            return new[] { string.Format(Resources.ApplicationRemoveService_DirectoryMissing, _selectedApplication.Name) };
        }

        public void Remove(IPackageProgress progress)
        {
            var directory = _selectedApplication.Name;
            try
            {
                // Files are deleted one at a time so progress can be reported: 3 files report 33,
                // 66, then 100. An empty directory reports nothing before the recursive delete.
                var files = Directory.GetFiles(directory, "*", SearchOption.AllDirectories);
                for (int index = 0; index < files.Length; index++)
                {
                    File.Delete(files[index]);
                    progress.ReportProgress((index + 1) * 100 / files.Length, string.Format(Resources.ApplicationRemoveService_FileDeleted, files[index]));
                }
                // Removes the emptied sub-folders and the directory itself.
                Directory.Delete(directory, true);

                // Runs only after the directory is gone, so an earlier exception leaves the entry
                // listed. The match is exact string equality.
                SaveDeployedApplications(_environmentService,
                    GetDeployedApplications(_environmentService).Where(deployed => deployed != directory));
            }
            catch (Exception exception)
            {
                // Files deleted before the failure stay deleted; the step ends at 100 with the
                // message.
                progress.ReportProgress(100, Resources.UnknownError + " " + exception.Message);
                progress.IsErrorOccurred = true;
            }
        }

        internal static IEnumerable<string> GetDeployedApplications(IEnvironmentService environmentService)
        {
            // A missing setting reads as empty. RemoveEmptyEntries drops empty parts, so on
            // Windows "C:\a;;C:\b" yields two directories.
            return (environmentService.GetSetting<string>(DeployedApplicationsSetting) ?? string.Empty)
                .Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal static void SaveDeployedApplications(IEnvironmentService environmentService, IEnumerable<string> directories)
        {
            // Joins with the same separator that GetDeployedApplications splits on.
            environmentService.SaveSetting(DeployedApplicationsSetting, string.Join(Path.PathSeparator.ToString(), directories));
        }

        #endregion
    }
}
