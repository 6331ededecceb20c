/*
 * The deploy wizard is a WizardView fixed to WizardType.Deploy, so each page it reaches through
 * Next learns that it serves a deploy; it is exported as IDeployView.
 */
using System.ComponentModel.Composition;
using Scada.WebEngine.DeploymentTool.Applications.Views;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(IDeployView))]
    public partial class DeployView : WizardView, IDeployView
    {
        public DeployView()
            : base(WizardType.Deploy)
        {
            InitializeComponent();
        }
    }
}
