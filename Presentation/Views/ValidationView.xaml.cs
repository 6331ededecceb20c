/*
 * The validation page, exported as IValidationView, which lets callers run work on its UI thread.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Scada.WebEngine.DeploymentTool.Applications.Views;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(IValidationView))]
    public partial class ValidationView : UserControl, IValidationView
    {
        public ValidationView()
        {
            InitializeComponent();
        }

        public void BeginInvoke(Delegate methodDelegate)
        {
            // The delegate is queued without waiting, runs later on the view's Dispatcher and gets
            // no arguments.
            Dispatcher.BeginInvoke(methodDelegate);
        }
    }
}
