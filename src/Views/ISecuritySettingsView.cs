/*
 * Marker type only; MEF supplies the view registered for it.
 */
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.Views
{
    public interface ISecuritySettingsView : IView
    {
    }
}
