/*
 * Carries one progress step, a value and its text, to ProgressChanged handlers; the constructor
 * sets both once.
 */
using System;

namespace Scada.WebEngine.DeploymentTool.Contracts
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int progressValue, string progressText)
        {
            ProgressValue = progressValue;
            ProgressText = progressText;
        }

        public int ProgressValue { get; private set; }

        public string ProgressText { get; private set; }
    }
}
