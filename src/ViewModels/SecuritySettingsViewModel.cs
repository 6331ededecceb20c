using Scada.WebEngine.DeploymentTool.Applications.Views;
using System.ComponentModel.Composition;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    /// <summary>
    /// Deploy wizard page: the user that logs in automatically, and the password.
    /// </summary>
    [Export]
    public class SecuritySettingsViewModel : WizardPageViewModel<ISecuritySettingsView>
    {
        private string _userName;
        private string _password;

        [ImportingConstructor]
        public SecuritySettingsViewModel(ISecuritySettingsView view)
            : base(view)
        {
        }

        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        /// <summary>
        /// Valid with no autologin user, or with a user and a password.
        /// </summary>
        public override bool IsValid
        {
            get { return string.IsNullOrEmpty(UserName) || !string.IsNullOrEmpty(Password); }
        }
    }
}
