/*
 * Backs the package selection page of the deploy wizard and exposes the deploy service and the
 * chosen package to the view. Every set of SelectedPackage is passed straight on to the service.
 * The constructor preselects the last available package, or null when there is none, so the
 * service has a selection from the start.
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
    public class DeploySelectionViewModel : ViewModel<IDeploySelectionView>
    {
        private object _contentView;
        private IPackage _selectedPackage;

        [ImportingConstructor]
        public DeploySelectionViewModel(IDeploySelectionView view, IDeployService deployService)
            : base(view)
        {
            // Must be assigned before SelectedPackage, whose setter calls the service.
            DeployService = deployService;
            SelectedPackage = deployService.AvailablePackages.LastOrDefault();
        }

        public IDeployService DeployService { get; private set; }

        public IPackage SelectedPackage
        {
            get { return _selectedPackage; }
            set 
            { 
                SetProperty(ref _selectedPackage, value);
                // Runs even when SetProperty found the value unchanged, and also for null, so the
                // service is told on every set.
                DeployService.SelectPackage(_selectedPackage);
            }
        }

        public object ContentView
        {
            get { return _contentView; }
            set { SetProperty(ref _contentView, value); }
        }
    }
}
