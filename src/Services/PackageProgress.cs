/*
 * Lets a package or remove service report progress through a BackgroundWorker and carry back its
 * outcome flags, which DeployService reads after the service returns.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using Scada.WebEngine.DeploymentTool.Contracts;

namespace Scada.WebEngine.DeploymentTool.Applications.Services
{
    public class PackageProgress : IPackageProgress
    {
        #region private fields

        private readonly BackgroundWorker _backgroundWorker;

        #endregion


        #region Ctor

        public PackageProgress(BackgroundWorker backgroundWorker)
        {
            _backgroundWorker = backgroundWorker;
        }

        #endregion


        #region public methods

        public void ReportProgress(int progressValue, string progressText)
        {
            // The BackgroundWorker throws here unless WorkerReportsProgress was enabled on it.
            _backgroundWorker.ReportProgress(progressValue, progressText);
        }

        #endregion

        public bool IsSuccessfull { get; set; }

        public bool IsErrorOccurred { get; set; }
    }
}
