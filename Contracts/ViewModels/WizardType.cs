/*
 * Tells each page reached through Next whether it serves a deploy or a removal.
 */
namespace Scada.WebEngine.DeploymentTool.Contracts.ViewModels
{
    public enum WizardType
    {
        Deploy,
        Remove
    }
}
