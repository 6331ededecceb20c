/*
 * Backs the start page and exposes the shell and deploy services, both injected by MEF, to its
 * view for binding. DeployService has a public setter and can be replaced after construction;
 * ShellService cannot.
 */
using Scada.WebEngine.DeploymentTool.Applications.Services;
using Scada.WebEngine.DeploymentTool.Applications.Views;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using System.ComponentModel.Composition;
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    [Export]
    public class StartViewModel : ViewModel<IStartView>
    {
        public IShellService ShellService { get; private set; }
        public IDeployService DeployService { get; set; }

        [ImportingConstructor]
        public StartViewModel(IStartView view, IShellService shellService, IDeployService deployService)
            : base(view)
        {
            ShellService = shellService;
            DeployService = deployService;
        }
    }
}
