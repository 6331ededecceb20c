/*
 * Holds the directory that ApplicationRemoveService.SelectApplication sets for display. It
 * overrides no validation, so the page keeps the base IsValid of true.
 */
using Scada.WebEngine.DeploymentTool.Applications.Views;
using System.ComponentModel.Composition;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    /// <summary>
    /// Remove wizard page: shows the directory that will be deleted.
    /// </summary>
    [Export]
    public class RemoveSettingsViewModel : WizardPageViewModel<IRemoveSettingsView>
    {
        private string _directory;

        [ImportingConstructor]
        public RemoveSettingsViewModel(IRemoveSettingsView view)
            : base(view)
        {
        }

        public string Directory
        {
            get { return _directory; }
            set { SetProperty(ref _directory, value); }
        }
    }
}
