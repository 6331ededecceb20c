using System;

namespace Scada.WebEngine.DeploymentTool.Contracts
{
    /// <summary>
    /// Reports the start, the steps and the end of a long running job to the page that shows it.
    /// </summary>
    public interface IProgress
    {
        event EventHandler<ProgressEventArgs> ProgressChanged;
        event EventHandler ProgressStarted;
        event EventHandler<ProgressCompletedEventArgs> ProgressCompleted;

        void ReportProgressStarted();

        void ReportProgressChanged(int progressValue, string progressText);

        void ReportProgressCompleted(bool isSuccessfull, bool isErrorOccurred);
    }
}
