/*
 * Carries a finished job's success and error flags to ProgressCompleted handlers; the two flags
 * are independent and fixed by the constructor.
 */
using System;

namespace Scada.WebEngine.DeploymentTool.Contracts
{
    public class ProgressCompletedEventArgs : EventArgs
    {
        public ProgressCompletedEventArgs(bool isSuccessfull, bool isErrorOccurred)
        {
            IsSuccessfull = isSuccessfull;
            IsErrorOccurred = isErrorOccurred;
        }

        public bool IsSuccessfull { get; private set; }

        public bool IsErrorOccurred { get; private set; }
    }
}
