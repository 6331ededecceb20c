/*
 * Validation view that can queue a delegate through BeginInvoke.
 */
using System;
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.Views
{
    public interface IValidationView : IView
    {
        void BeginInvoke(Delegate methodDelegate);
    }
}
