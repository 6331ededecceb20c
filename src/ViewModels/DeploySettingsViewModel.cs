/*
 * Holds the target directory and the create-directories flag that PackageDeployService reads in
 * Validate and Deploy; each setter raises PropertyChanged only when the value changes.
 */
using Scada.WebEngine.DeploymentTool.Applications.Views;
using System.ComponentModel.Composition;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    /// <summary>
    /// Deploy wizard page: the target directory, and whether missing directories may be created.
    /// </summary>
    [Export]
    public class DeploySettingsViewModel : WizardPageViewModel<IDeploySettingsView>
    {
        private string _targetDirectory;
        private bool _createDirectories;

        [ImportingConstructor]
        public DeploySettingsViewModel(IDeploySettingsView view)
            : base(view)
        {
        }

        public string TargetDirectory
        {
            get { return _targetDirectory; }
            set { SetProperty(ref _targetDirectory, value); }
        }

        public bool CreateDirectories
        {
            get { return _createDirectories; }
            set { SetProperty(ref _createDirectories, value); }
        }

        public override bool IsValid
        {
            // Any non-empty text passes here; whether the path exists is checked later in
            // PackageDeployService.Validate.
            get { return !string.IsNullOrEmpty(TargetDirectory); }
        }
    }
}
