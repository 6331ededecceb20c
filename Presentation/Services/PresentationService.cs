/*
 * Gives the Applications layer the screen area, an error box and the clipboard from WPF, through
 * its IPresentationService export.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Scada.WebEngine.DeploymentTool.Contracts.Services;

namespace Scada.WebEngine.DeploymentTool.Presentation.Services
{
    [Export(typeof(IPresentationService))]
    internal class PresentationService : IPresentationService
    {
        /// <summary>
        /// The virtual screen spans all monitors in device-independent units, so its left or top is
        /// negative when a monitor lies left of or above the primary one.
        /// </summary>
        public double VirtualScreenLeft
        {
            get { return SystemParameters.VirtualScreenLeft; }
        }

        public double VirtualScreenTop
        {
            get { return SystemParameters.VirtualScreenTop; }
        }

        public double VirtualScreenWidth
        {
            get { return SystemParameters.VirtualScreenWidth; }
        }

        public double VirtualScreenHeight
        {
            get { return SystemParameters.VirtualScreenHeight; }
        }

        public void ShowError(string message)
        {
            MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void CopyToClipboard(string text)
        {
            Clipboard.SetText(text);
        }
    }
}
