/*
 * Lists the package folders beside the program, lets the wizard select one, checks that it holds
 * files and that the target directory is usable, then copies it. SelectPackage must run before the
 * validate and deploy methods. Deploy reads the target from DeploySettingsViewModel and the
 * autologin user and password from SecuritySettingsViewModel. When a user name is set, it writes
 * them into Web.config. It then adds the target to the deployed-applications setting that
 * ApplicationRemoveService reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.CryptShared;
using Scada.WebEngine.DeploymentTool.Applications.Models;
using Scada.WebEngine.DeploymentTool.Applications.Properties;
using Scada.WebEngine.DeploymentTool.Applications.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Applications.Services
{
    /// <summary>
    /// Offers the folders under &lt;application directory&gt;/Packages and copies the selected one
    /// into the target directory of the deploy settings page.
    /// </summary>
    [Export(typeof(IPackageDeployService))]
    internal class PackageDeployService : IPackageDeployService
    {
        #region private fields

        private readonly IEnvironmentService _environmentService;
        private readonly DeploySettingsViewModel _deploySettingsViewModel;
        private readonly SecuritySettingsViewModel _securitySettingsViewModel;
        private readonly List<Package> _availablePackages;
        /// <summary>
        /// Null until SelectPackage runs.
        /// </summary>
        private Package _selectedPackage;

        #endregion



        #region Ctor

        [ImportingConstructor]
        public PackageDeployService(IEnvironmentService environmentService,
            DeploySettingsViewModel deploySettingsViewModel, SecuritySettingsViewModel securitySettingsViewModel)
        {
            _environmentService = environmentService;
            _deploySettingsViewModel = deploySettingsViewModel;
            _securitySettingsViewModel = securitySettingsViewModel;

            // Read once, so that DeployService finds the same instances on every call.
            var packagesDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Packages");
            // A missing Packages folder gives an empty list, not an error; folders are sorted by
            // full path.
            _availablePackages = Directory.Exists(packagesDirectory)
                ? Directory.GetDirectories(packagesDirectory).OrderBy(directory => directory).Select(directory => new Package(directory)).ToList()
                : new List<Package>();
        }

        #endregion



        #region public methods

        public IEnumerable<IPackage> AvailablePackages
        {
            get { return _availablePackages; }
        }

        public IWizardViewModel DeploySettingsViewModel
        {
            get { return _deploySettingsViewModel; }
        }

        public IWizardViewModel SecuritySettingsViewModel
        {
            get { return _securitySettingsViewModel; }
        }

        public void SelectPackage(IPackage package)
        {
            // The cast throws for an IPackage that is not a Package, so only items from
            // AvailablePackages work.
            _selectedPackage = (Package)package;
        }

        public IEnumerable<string> ValidatePackagePreconditions()
        {
            // Files in sub-folders count, so a package holding only empty folders is reported as
            // empty.
            if (Directory.EnumerateFiles(_selectedPackage.Directory, "*", SearchOption.AllDirectories).Any())
                return new string[0];

            return new[] { string.Format(Resources.PackageDeployService_PackageEmpty, _selectedPackage.Name) };
        }

        /// <summary>
        /// A missing target directory that may not be created is an error; a target directory that
        /// holds files gets a warning and leaves IsSuccessfull false, so the wizard does not move on
        /// by itself.
        /// </summary>
        public void Validate(IPackageProgress progress)
        {
            var targetDirectory = _deploySettingsViewModel.TargetDirectory;
            progress.ReportProgress(0, string.Format(Resources.PackageDeployService_TargetDirectory, targetDirectory));

            if (!Directory.Exists(targetDirectory))
            {
                if (!_deploySettingsViewModel.CreateDirectories)
                {
                    progress.ReportProgress(100, Resources.PackageDeployService_TargetDirectoryMissing);
                    progress.IsErrorOccurred = true;
                    return;
                }
                // Only reported here; Deploy creates the directory.
                progress.ReportProgress(50, Resources.PackageDeployService_TargetDirectoryCreated);
            }
            else if (Directory.EnumerateFileSystemEntries(targetDirectory).Any())
            {
                progress.ReportProgress(100, Resources.PackageDeployService_TargetDirectoryNotEmpty);
                return;
            }

            progress.ReportProgress(100, Resources.PackageDeployService_ValidationSucceeded);
            progress.IsSuccessfull = true;
        }

        /// <summary>
        /// Copies every file of the package, sub-folders kept, writes the autologin user into the
        /// target's Web.config and records the target directory as a deployed application.
        /// </summary>
        public void Deploy(IPackageProgress progress)
        {
            try
            {
                // A relative path resolves against the current directory. The full path is what
                // gets recorded, and what Remove later deletes and compares.
                var targetDirectory = Path.GetFullPath(_deploySettingsViewModel.TargetDirectory);
                Directory.CreateDirectory(targetDirectory);

                var files = Directory.GetFiles(_selectedPackage.Directory, "*", SearchOption.AllDirectories);
                for (int index = 0; index < files.Length; index++)
                {
                    // Cuts the package path and its separator: package "P\Web" with file
                    // "P\Web\bin\a.dll" gives "bin\a.dll" under the target.
                    var targetFile = Path.Combine(targetDirectory, files[index].Substring(_selectedPackage.Directory.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(targetFile));
                    // Overwrite is on, so existing files in the target are replaced.
                    File.Copy(files[index], targetFile, true);
                    // 4 files report 25, 50, 75, then 100.
                    progress.ReportProgress((index + 1) * 100 / files.Length, string.Format(Resources.PackageDeployService_FileCopied, targetFile));
                }

                // With no user name, the copied Web.config is left untouched.
                if (!string.IsNullOrEmpty(_securitySettingsViewModel.UserName))
                    WriteAutologin(Path.Combine(targetDirectory, "Web.config"));

                // Union keeps the list free of duplicates, so deploying twice to one directory
                // records it once.
                ApplicationRemoveService.SaveDeployedApplications(_environmentService,
                    ApplicationRemoveService.GetDeployedApplications(_environmentService).Union(new[] { targetDirectory }));
            }
            catch (Exception exception)
            {
                // Files copied before the failure stay. The target is recorded only if every
                // earlier step succeeded.
                progress.ReportProgress(100, Resources.UnknownError + " " + exception.Message);
                progress.IsErrorOccurred = true;
            }
        }

        #endregion



        #region private methods

        /// <summary>
        /// Adds the file, or its appSettings section, when missing.
        /// </summary>
        private void WriteAutologin(string webConfigFile)
        {
            // A package without Web.config gets a new document with an empty configuration root.
            var webConfig = File.Exists(webConfigFile) ? XDocument.Load(webConfigFile) : new XDocument(new XElement("configuration"));
            var appSettings = webConfig.Root.Element("appSettings");
            if (appSettings == null)
            {
                appSettings = new XElement("appSettings");
                webConfig.Root.Add(appSettings);
            }

            SetAppSetting(appSettings, "AutologinUser", _securitySettingsViewModel.UserName);
            // The password is passed through PasswordCrypt.EncryptPasswort with both
            // KeysForAutologin values before it is stored.
            SetAppSetting(appSettings, "AutologinPassword", PasswordCrypt.EncryptPasswort(_securitySettingsViewModel.Password,
                KeysForAutologin.ServerHash, KeysForAutologin.ClientHash));
            webConfig.Save(webConfigFile);
        }

        private static void SetAppSetting(XElement appSettings, string key, string value)
        {
            // Reuses an existing add element with the same key, so redeploying updates it instead
            // of adding a second one.
            var setting = appSettings.Elements("add").FirstOrDefault(element => (string)element.Attribute("key") == key);
            if (setting == null)
            {
                setting = new XElement("add", new XAttribute("key", key));
                appSettings.Add(setting);
            }
            setting.SetAttributeValue("value", value);
        }

        #endregion
    }
}
