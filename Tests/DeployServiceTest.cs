/*
 * Drives the deploy and remove services end to end through a composed container. The tests build
 * package folders under the program's base directory and use fresh temporary targets. They reach
 * the validation and progress pages with a TestView as the wizard and wait for each job's
 * ProgressCompleted. A validation that passes moves the wizard on by calling ToNextPage, and the
 * TestView records that call. Several tests reuse one ValidationViewModel or ProgressViewModel for
 * successive runs, so each assertion reads the latest run's result.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Scada.WebEngine.DeploymentTool.Applications.Models;
using Scada.WebEngine.DeploymentTool.Applications.Properties;
using Scada.WebEngine.DeploymentTool.Applications.Services;
using Scada.WebEngine.DeploymentTool.Applications.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using Xunit;

namespace Scada.WebEngine.DeploymentTool.Tests
{
    [Collection("Composition")]
    public class DeployServiceTest
    {
        /// <summary>
        /// The composed services find their packages under the program's base directory, so the
        /// packages are laid out there; MakePackages rebuilds the folder for each test.
        /// </summary>
        private static readonly string PackagesDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Packages");

        [Fact]
        public void DeployCopiesTheLastPackageAndWritesTheAutologinPassword()
        {
            // Each package's App.dll holds the package's own name, so the deployed file shows
            // which package was copied.
            MakePackages("A", "B");
            var targetDirectory = Path.Combine(NewDirectory(), "site");
            using (var container = TestComposition.Create())
            {
                var deploySelectionViewModel = container.GetExportedValue<DeploySelectionViewModel>();
                // Composing the selection view model preselects a package, and with A and B
                // present it must be B.
                Assert.Equal("B", deploySelectionViewModel.SelectedPackage.Name);

                // The settings pages come from the service that the selection view model holds, so
                // the values set below reach the deploy.
                var deployService = deploySelectionViewModel.DeployService;
                var deploySettings = (DeploySettingsViewModel)deployService.DeploySettingsViewModel;
                // With no target directory yet, the page is invalid, and a wizard could not leave
                // it.
                Assert.False(deploySettings.IsValid);
                deploySettings.TargetDirectory = targetDirectory;
                // The folder site does not exist under the fresh directory, so the deploy must be
                // allowed to create it.
                deploySettings.CreateDirectories = true;
                var securitySettings = (SecuritySettingsViewModel)deployService.SecuritySettingsViewModel;
                securitySettings.UserName = "operator";
                // A user name alone is not enough; the page turns valid only once a password is
                // set.
                Assert.False(securitySettings.IsValid);
                securitySettings.Password = "secret";
                Assert.True(securitySettings.IsValid);

                var wizard = new TestView();
                var validationViewModel = container.GetExportedValue<ValidationViewModel>();
                // A validation that succeeds moves the wizard on by itself, which the TestView
                // records.
                RunToCompletion(validationViewModel.Progress, () => validationViewModel.ReachViewByNextAction(wizard, WizardType.Deploy));
                Assert.True(wizard.ToNextPageCalled);

                var progressViewModel = container.GetExportedValue<ProgressViewModel>();
                RunToCompletion(progressViewModel.Progress, () => progressViewModel.ReachViewByNextAction(wizard, WizardType.Deploy));
                Assert.True(progressViewModel.IsProgressSuccessfull);
                Assert.False(progressViewModel.HasProgressFailed);
                // The content B proves that package B was the one copied.
                Assert.Equal("B", File.ReadAllText(Path.Combine(targetDirectory, "bin", "App.dll")));
                // The package holds no Web.config, so this file comes from the deploy itself.
                var appSettings = XDocument.Load(Path.Combine(targetDirectory, "Web.config")).Root.Element("appSettings").Elements("add");
                // The stored value is the cipher that PasswordCryptTest expects from
                // EncryptPasswort for "secret", so the plain password is not what gets written.
                Assert.Equal("d28fa0f8bd5a70da532b1d9dd9de6034",
                    (string)appSettings.Single(setting => (string)setting.Attribute("key") == "AutologinPassword").Attribute("value"));
            }
        }

        [Fact]
        public void ValidationFailsOnAMissingTargetAndStopsOnATargetThatHoldsFiles()
        {
            // Only package A exists, and the target starts as an existing, empty directory.
            MakePackages("A");
            var targetDirectory = NewDirectory();
            using (var container = TestComposition.Create())
            {
                var validationViewModel = container.GetExportedValue<ValidationViewModel>();
                var wizard = new TestView();
                // With no package selected yet, the services throw: validation and deploy end as failed.
                RunToCompletion(validationViewModel.Progress, () => validationViewModel.ReachViewByNextAction(wizard, WizardType.Deploy));
                // A run that throws still completes, and it is flagged as failed.
                Assert.True(validationViewModel.HasProgressFailed);
                var progressViewModel = container.GetExportedValue<ProgressViewModel>();
                RunToCompletion(progressViewModel.Progress, () => progressViewModel.ReachViewByNextAction(wizard, WizardType.Deploy));
                Assert.True(progressViewModel.HasProgressFailed);

                // The selection view model is composed only for its side effect, which is to
                // select A, the one package.
                container.GetExportedValue<DeploySelectionViewModel>();
                var deploySettings = (DeploySettingsViewModel)container.GetExportedValue<IDeployService>().DeploySettingsViewModel;
                // This target does not exist, and CreateDirectories is never set in this test.
                deploySettings.TargetDirectory = Path.Combine(targetDirectory, "missing");
                RunToCompletion(validationViewModel.Progress, () => validationViewModel.ReachViewByNextAction(wizard, WizardType.Deploy));
                Assert.True(validationViewModel.HasProgressFailed);
                // The same TestView has been used since the start, so this also shows that none of
                // the failed runs above moved the wizard on.
                Assert.False(wizard.ToNextPageCalled);

                // Now the target exists but already holds a file.
                File.WriteAllText(Path.Combine(targetDirectory, "old.txt"), "old");
                deploySettings.TargetDirectory = targetDirectory;
                RunToCompletion(validationViewModel.Progress, () => validationViewModel.ReachViewByNextAction(wizard, WizardType.Deploy));
                Assert.False(validationViewModel.HasProgressFailed);
                // The validation did not fail, yet the wizard stays, so a validation that did not
                // fail does not always advance the wizard.
                Assert.False(wizard.ToNextPageCalled);
            }
        }

        [Fact]
        public void RemoveDeletesTheRecordedApplication()
        {
            // The Packages folder is removed, and the remove runs without any package.
            MakePackages();
            var applicationDirectory = NewDirectory();
            // The application directory holds a file in a subfolder, so its removal must delete
            // contents and not just an empty folder.
            Directory.CreateDirectory(Path.Combine(applicationDirectory, "bin"));
            File.WriteAllText(Path.Combine(applicationDirectory, "bin", "App.dll"), "A");
            using (var container = TestComposition.Create())
            {
                var environmentService = container.GetExportedValue<IEnvironmentService>();
                // Records the directory as the deployed application, and the remove service offers
                // what this setting holds.
                environmentService.SaveSetting(ApplicationRemoveService.DeployedApplicationsSetting, applicationDirectory);
                var progressViewModel = container.GetExportedValue<ProgressViewModel>();
                // With no application selected yet, the remove ends as failed.
                RunToCompletion(progressViewModel.Progress, () => progressViewModel.ReachViewByNextAction(new TestView(), WizardType.Remove));
                Assert.True(progressViewModel.HasProgressFailed);
                // Composing the selection view model selects the one recorded application, whose
                // Name is the directory path.
                var removeSelectionViewModel = container.GetExportedValue<RemoveSelectionViewModel>();
                Assert.Equal(applicationDirectory, removeSelectionViewModel.SelectedApplication.Name);

                // This is the second run on the same ProgressViewModel, now with an application
                // selected.
                RunToCompletion(progressViewModel.Progress, () => progressViewModel.ReachViewByNextAction(new TestView(), WizardType.Remove));
                Assert.True(progressViewModel.IsProgressSuccessfull);
                Assert.False(Directory.Exists(applicationDirectory));
                // The record is emptied rather than dropped, so GetSetting gives an empty string
                // and not the default null.
                Assert.Equal("", environmentService.GetSetting<string>(ApplicationRemoveService.DeployedApplicationsSetting));
            }
        }

        [Fact]
        public void DeployServiceRefusesAPackageThatNoServiceOffersAndListsMissingPackages()
        {
            MakePackages("A");
            using (var container = TestComposition.Create())
            {
                var deployService = container.GetExportedValue<IDeployService>();
                // One package is offered, so deploying is possible.
                Assert.True(deployService.IsDeployPossible);
                // An equal copy is not the offered instance.
                Assert.Throws<DeployServiceException>(() => deployService.SelectPackage(new Package(Path.Combine(PackagesDirectory, "A"))));
            }

            // With the Packages folder gone, a fresh container sees no packages.
            MakePackages();
            using (var container = TestComposition.Create())
            {
                var deployService = (DeployService)container.GetExportedValue<IDeployService>();
                Assert.False(deployService.IsDeployPossible);
                // Exactly one prerequisite message is expected, the one for missing packages.
                Assert.Equal(new[] { Resources.DeployService_Prerequisite_PackagesMissing }, deployService.PrerequisitesMessages);
            }
        }

        [Fact]
        public void CopyValidationLogCopiesTheHeaderAndTheLinesOnlyAfterValidating()
        {
            MakePackages("A");
            using (var container = TestComposition.Create())
            {
                container.GetExportedValue<DeploySelectionViewModel>();
                var deployService = container.GetExportedValue<IDeployService>();
                ((DeploySettingsViewModel)deployService.DeploySettingsViewModel).TargetDirectory = NewDirectory();
                var validationViewModel = container.GetExportedValue<ValidationViewModel>();

                // The flag starts as true, so the assertion below passes only if the handler ran
                // and saw CanExecute return false.
                bool canCopyWhileValidating = true;
                // CanExecute is checked inside ProgressStarted, while the validation is running.
                validationViewModel.Progress.ProgressStarted += (sender, e) =>
                    canCopyWhileValidating = deployService.CopyValidationLogToClipboardCommand.CanExecute(null);
                RunToCompletion(validationViewModel.Progress, () => validationViewModel.ReachViewByNextAction(new TestView(), WizardType.Deploy));
                Assert.False(canCopyWhileValidating);
                // The log lines arrive through BackgroundWorker's progress events, which may come later.
                Assert.True(SpinWait.SpinUntil(() => validationViewModel.ValidationList.Count == 2, TimeSpan.FromSeconds(10)));

                // Once the validation has completed and its lines have arrived, copying is
                // enabled.
                Assert.True(deployService.CopyValidationLogToClipboardCommand.CanExecute(null));
                deployService.CopyValidationLogToClipboardCommand.Execute(null);
                // The copied text is read back from the TestPresentationService part that the
                // container composed.
                var clipboard = container.GetExportedValue<TestPresentationService>().Clipboard;
                // The header line comes first, followed by the log lines.
                Assert.StartsWith("Level;;Message;" + Environment.NewLine, clipboard);
                // The success line carries the Info level.
                Assert.Contains("Info;" + Resources.PackageDeployService_ValidationSucceeded + Environment.NewLine, clipboard);
            }
        }

        /// <summary>
        /// The whole folder is deleted recursively, so no packages are left from an earlier test;
        /// with no names, the folder stays absent.
        /// </summary>
        private static void MakePackages(params string[] names)
        {
            if (Directory.Exists(PackagesDirectory))
                Directory.Delete(PackagesDirectory, true);
            foreach (var name in names)
            {
                // Each package gets bin/App.dll, whose text is the package name.
                Directory.CreateDirectory(Path.Combine(PackagesDirectory, name, "bin"));
                File.WriteAllText(Path.Combine(PackagesDirectory, name, "bin", "App.dll"), name);
            }
        }

        private static string NewDirectory()
        {
            // The GUID name makes each call return a new, empty directory, given as a full path.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }

        /// <summary>
        /// Starts a job and waits for its completion; the page's own handler has run by then.
        /// </summary>
        private static void RunToCompletion(IProgress progress, Action start)
        {
            // The event is created before the job starts, so the completion cannot be missed.
            using (var completed = new ManualResetEventSlim())
            {
                EventHandler<ProgressCompletedEventArgs> handler = (sender, e) => completed.Set();
                // The handler is subscribed before start, so a job that completes at once still
                // sets the event.
                progress.ProgressCompleted += handler;
                start();
                // If the job does not finish within 30 seconds, the assertion fails instead of
                // hanging.
                Assert.True(completed.Wait(TimeSpan.FromSeconds(30)));
                // The handler is removed before the event is disposed, so a later run on the same
                // Progress does not set a disposed event.
                progress.ProgressCompleted -= handler;
            }
        }
    }
}
