/*
 * The main window, exported as IShellView, with its maximized state exposed as a bool that can be
 * read and set.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Scada.WebEngine.DeploymentTool.Applications.Views;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(IShellView))]
    public partial class ShellWindow : Window, IShellView
    {
        public ShellWindow()
        {
            InitializeComponent();
        }

        public bool IsMaximized
        {
            get { return WindowState == WindowState.Maximized; }
            // A minimized window reads as false, and setting false gives Normal.
            set { WindowState = value ? WindowState.Maximized : WindowState.Normal; }
        }
    }
}
