/*
 * Exported to MEF as IRemoveSelectionView, so the Applications layer gets this control by its
 * interface; InitializeComponent loads the XAML.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Scada.WebEngine.DeploymentTool.Applications.Views;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(IRemoveSelectionView))]
    public partial class RemoveSelectionView : UserControl, IRemoveSelectionView
    {
        public RemoveSelectionView()
        {
            InitializeComponent();
        }
    }
}
