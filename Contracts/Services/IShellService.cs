using System.Windows.Input;

namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    /// <summary>
    /// What the views bind of the shell.
    /// </summary>
    public interface IShellService
    {
        string ProductName { get; }

        object ShellView { get; }

        ICommand ExitCommand { get; }

        ICommand DeployCommand { get; }

        ICommand RemoveCommand { get; }
    }
}
