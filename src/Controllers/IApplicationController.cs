/*
 * Contract for an application controller that is initialized, run and shut down, with Initialize
 * reporting success as a bool.
 */
namespace Scada.WebEngine.DeploymentTool.Applications.Controllers
{
    public interface IApplicationController
    {
        bool Initialize();

        void Run();

        void Shutdown();
    }
}
