/*
 * Gives the Applications layer the virtual screen bounds, an error box and the clipboard, which
 * the Presentation layer supplies.
 */
namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    public interface IPresentationService
    {
        double VirtualScreenLeft { get; }

        double VirtualScreenTop { get; }

        double VirtualScreenWidth { get; }

        double VirtualScreenHeight { get; }

        void ShowError(string message);

        void CopyToClipboard(string text);
    }
}
