/*
 * Exported to MEF as IRemoveSettingsView, so the Applications layer gets this control by its
 * interface; InitializeComponent loads the XAML.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Scada.WebEngine.DeploymentTool.Applications.Views;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(IRemoveSettingsView))]
    public partial class RemoveSettingsView : UserControl, IRemoveSettingsView
    {
        public RemoveSettingsView()
        {
            InitializeComponent();
        }
    }
}
