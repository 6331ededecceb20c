/*
 * Turns reports from a running operation into three events, started, changed and completed, which
 * the progress and validation view models handle to update the properties their views bind to.
 * Each Report method copies the event to a local before the null check, so a handler removed in
 * between cannot cause a null call, and nothing is raised when no one has subscribed.
 */
using Scada.WebEngine.DeploymentTool.Contracts;
using System;

namespace Scada.WebEngine.DeploymentTool.Applications
{
    public class Progress : IProgress
    {
        public event EventHandler<ProgressEventArgs> ProgressChanged;
        public event EventHandler ProgressStarted;
        public event EventHandler<ProgressCompletedEventArgs> ProgressCompleted;

        public void ReportProgressStarted()
        {
            EventHandler handler = ProgressStarted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void ReportProgressChanged(int progressValue, string progressText)
        {
            EventHandler<ProgressEventArgs> handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, new ProgressEventArgs(progressValue, progressText));
            }
        }

        public void ReportProgressCompleted(bool isSuccessfull, bool isErrorOccurred)
        {
            EventHandler<ProgressCompletedEventArgs> handler = ProgressCompleted;
            if (handler != null)
            {
                handler(this, new ProgressCompletedEventArgs(isSuccessfull, isErrorOccurred));
            }
        }
    }
}
