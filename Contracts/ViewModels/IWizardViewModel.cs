using Scada.WebEngine.DeploymentTool.Contracts.Views;

namespace Scada.WebEngine.DeploymentTool.Contracts.ViewModels
{
    /// <summary>
    /// A page of the deploy or remove wizard.
    /// </summary>
    public interface IWizardViewModel
    {
        object View { get; }

        /// <summary>
        /// The wizard leaves the page only when it is valid.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Called when Next leaves the page; true keeps the wizard on it.
        /// </summary>
        bool LeavingViewByNextAction();

        void ReachViewByNextAction(IAutoNextView autoNextView, WizardType wizardType);
    }
}
