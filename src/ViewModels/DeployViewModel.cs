/*
 * Groups the deploy wizard's selection, validation and progress page view models, together with
 * the deploy service, into one object whose properties the deploy view binds to. MEF supplies
 * every dependency through the importing constructor, and this class keeps no state beyond those
 * references.
 */
using Scada.WebEngine.DeploymentTool.Applications.Controllers;
using Scada.WebEngine.DeploymentTool.Applications.Services;
using Scada.WebEngine.DeploymentTool.Applications.Views;
using System.ComponentModel.Composition;
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    [Export]
    public class DeployViewModel : ViewModel<IDeployView>
    {
        private readonly IApplicationController _applicationController;

        /// <summary>
        /// Each page view model arrives fully built, so its constructor has already preselected a
        /// package or wired up logging and progress events before this one runs.
        /// </summary>
        [ImportingConstructor]
        public DeployViewModel(IDeployView view, IApplicationController applicationController, DeploySelectionViewModel deploySelectionViewModel, ValidationViewModel validationViewModel, ProgressViewModel progressViewModel, IDeployService deployService)
            : base(view)
        {
            _applicationController = applicationController;
            DeploySelectionViewModel = deploySelectionViewModel;
            ValidationViewModel = validationViewModel;
            ProgressViewModel = progressViewModel;
            DeployService = deployService;
        }

        public IDeployService DeployService { get; private set; }
        public DeploySelectionViewModel DeploySelectionViewModel { get; private set; }
        public ValidationViewModel ValidationViewModel { get; private set; }
        public ProgressViewModel ProgressViewModel { get; private set; }
    }
}
