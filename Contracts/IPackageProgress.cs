namespace Scada.WebEngine.DeploymentTool.Contracts
{
    /// <summary>
    /// Handed to a package service's validate, deploy or remove job: the service reports each step
    /// and sets the result flags.
    /// </summary>
    public interface IPackageProgress
    {
        void ReportProgress(int progressValue, string progressText);

        bool IsSuccessfull { get; set; }

        bool IsErrorOccurred { get; set; }
    }
}
