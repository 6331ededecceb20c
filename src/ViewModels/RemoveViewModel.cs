/*
 * Groups the remove wizard's selection and progress pages, with the deploy service, for the remove
 * view to bind to; there is no validation page as in the deploy wizard. The ProgressViewModel
 * picks the removal path from the wizard type it receives, not from anything in this class.
 */
using Scada.WebEngine.DeploymentTool.Applications.Services;
using Scada.WebEngine.DeploymentTool.Applications.Views;
using System.ComponentModel.Composition;
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    [Export]
    public class RemoveViewModel : ViewModel<IRemoveView>
    {
        [ImportingConstructor]
        public RemoveViewModel(IRemoveView view, RemoveSelectionViewModel removeSelectionViewModel, ProgressViewModel progressViewModel, IDeployService deployService)
            : base(view)
        {
            RemoveSelectionViewModel = removeSelectionViewModel;
            ProgressViewModel = progressViewModel;
            DeployService = deployService;
        }

        public IDeployService DeployService { get; private set; }
        public RemoveSelectionViewModel RemoveSelectionViewModel { get; private set; }
        public ProgressViewModel ProgressViewModel { get; private set; }
    }
}
