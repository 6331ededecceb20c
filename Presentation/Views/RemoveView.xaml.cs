/*
 * The remove wizard is a WizardView fixed to WizardType.Remove, so each page it reaches through
 * Next learns that it serves a removal; it is exported as IRemoveView.
 */
using System.ComponentModel.Composition;
using Scada.WebEngine.DeploymentTool.Applications.Views;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(IRemoveView))]
    public partial class RemoveView : WizardView, IRemoveView
    {
        public RemoveView()
            : base(WizardType.Remove)
        {
            InitializeComponent();
        }
    }
}
