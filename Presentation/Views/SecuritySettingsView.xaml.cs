/*
 * The security settings page, exported as ISecuritySettingsView; its code-behind only hands the
 * typed password on to the view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Scada.WebEngine.DeploymentTool.Applications.ViewModels;
using Scada.WebEngine.DeploymentTool.Applications.Views;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(ISecuritySettingsView))]
    public partial class SecuritySettingsView : UserControl, ISecuritySettingsView
    {
        public SecuritySettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PasswordBox.Password cannot be bound, so each change is copied here; this needs a
        /// DataContext that is a SecuritySettingsViewModel.
        /// </summary>
        private void PasswordBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((SecuritySettingsViewModel)DataContext).Password = ((PasswordBox)sender).Password;
        }
    }
}
