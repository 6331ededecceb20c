using Scada.Common.Deployment.Contracts.Models;

namespace Scada.WebEngine.DeploymentTool.Applications.Models
{
    /// <summary>
    /// A deployed application, named by the directory that it was deployed to.
    /// </summary>
    internal class DeployedApplication : IApplication
    {
        public DeployedApplication(string directory)
        {
            Name = directory;
        }

        public string Name { get; private set; }
    }
}
