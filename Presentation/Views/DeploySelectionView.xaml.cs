/*
 * Exported to MEF as IDeploySelectionView, so the Applications layer gets this control by its
 * interface; InitializeComponent loads the XAML.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Scada.WebEngine.DeploymentTool.Applications.Views;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(IDeploySelectionView))]
    public partial class DeploySelectionView : UserControl, IDeploySelectionView
    {
        public DeploySelectionView()
        {
            InitializeComponent();
        }
    }
}
