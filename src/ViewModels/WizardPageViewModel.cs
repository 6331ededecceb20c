using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts.Views;
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    /// <summary>
    /// A settings page of a wizard: it does nothing when it is reached or left.
    /// </summary>
    public abstract class WizardPageViewModel<TView> : ViewModel<TView>, IWizardViewModel where TView : IView
    {
        protected WizardPageViewModel(TView view)
            : base(view)
        {
        }

        public virtual bool IsValid
        {
            get { return true; }
        }

        public bool LeavingViewByNextAction()
        {
            return false;
        }

        public void ReachViewByNextAction(IAutoNextView autoNextView, WizardType wizardType)
        {
        }

        object IWizardViewModel.View
        {
            get { return View; }
        }
    }
}
