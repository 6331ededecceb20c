/*
 * Backs the application selection page of the remove wizard. The constructor preselects the first
 * removable application, or null when there is none. Every set of SelectedApplication is forwarded
 * to the deploy service, so the service's target always matches the page.
 */
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Applications.Services;
using Scada.WebEngine.DeploymentTool.Applications.Views;
using System.ComponentModel.Composition;
using System.Linq;
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    [Export]
    public class RemoveSelectionViewModel : ViewModel<IRemoveSelectionView>
    {
        private object _contentView;
        private IApplication _selectedApplication;

        [ImportingConstructor]
        public RemoveSelectionViewModel(IRemoveSelectionView view, IDeployService deployService)
            : base(view)
        {
            // Assigned first because the SelectedApplication setter below calls the service.
            DeployService = deployService;
            SelectedApplication = deployService.RemovableApplications.FirstOrDefault();
        }

        public IDeployService DeployService { get; private set; }

        public IApplication SelectedApplication
        {
            get { return _selectedApplication; }
            set
            {
                SetProperty(ref _selectedApplication, value);
                // Forwarded even when the value is unchanged, and also when it is null.
                DeployService.SelectApplication(_selectedApplication);
            }
        }

        public object ContentView
        {
            get { return _contentView; }
            set { SetProperty(ref _contentView, value); }
        }
    }
}
