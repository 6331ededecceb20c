/*
 * The start page, exported as IStartView so that MEF can hand it over; its content comes from the
 * XAML.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Scada.WebEngine.DeploymentTool.Applications.Views;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(IStartView))]
    public partial class StartView : UserControl, IStartView
    {
        public StartView()
        {
            InitializeComponent();
        }
    }
}
