using System.IO;
using Scada.Common.Deployment.Contracts.Models;

namespace Scada.WebEngine.DeploymentTool.Applications.Models
{
    /// <summary>
    /// A folder under &lt;application directory&gt;/Packages, named by the folder.
    /// </summary>
    internal class Package : IPackage
    {
        public Package(string directory)
        {
            Directory = directory;
            Name = Path.GetFileName(directory);
        }

        public string Name { get; private set; }

        public string Directory { get; private set; }
    }
}
