/*
 * View that shows leveled log text and can copy or clear it.
 */
using System.Waf.Applications;
using NLog;

namespace Scada.WebEngine.DeploymentTool.Applications.Views
{
    public interface IProgressView : IView
    {
        void LogText(LogLevel logLevel, string log);

        void CopyToClipboard();

        void ClearLog();
    }
}
