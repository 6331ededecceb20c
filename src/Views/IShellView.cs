/*
 * Main window view contract. It exposes position, size, minimum size and maximized state, plus
 * Show and Close. It raises Closing, which can be cancelled, and then Closed.
 */
using System;
using System.ComponentModel;
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.Views
{
    public interface IShellView : IView
    {
        double Left { get; set; }

        double Top { get; set; }

        double Width { get; set; }

        double MinWidth { get; set; }

        double Height { get; set; }

        double MinHeight { get; set; }

        bool IsMaximized { get; set; }

        event CancelEventHandler Closing;

        event EventHandler Closed;

        void Show();

        void Close();
    }
}
