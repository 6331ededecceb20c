/*
 * Holds shell-wide state that other parts reach through MEF: the product name, the shell view and
 * the exit, deploy and remove commands. It is exported both as IShellService and as its own type.
 * The application controller imports the concrete type and fills in the view and the commands.
 * Each setter goes through SetProperty, so views bound to these properties are notified when a
 * value changes.
 */
using System.ComponentModel.Composition;
using System.Waf.Applications;
using System.Waf.Foundation;
using System.Windows.Input;
using Scada.WebEngine.DeploymentTool.Applications.Properties;
using Scada.WebEngine.DeploymentTool.Contracts.Services;

namespace Scada.WebEngine.DeploymentTool.Applications.Services
{
    [Export(typeof(IShellService))]
    [Export]
    // This service is used for inter-module communication.
    public class ShellService : Model, IShellService
    {
        #region private fields

        private object _shellView;
        private ICommand _exitCommand;
        private ICommand _deployCommand;
        private ICommand _removeCommand;

        #endregion



        #region Ctor

        [ImportingConstructor]
        public ShellService()
        {
            var stringTableReader = new StringTableReader();
            // The product name comes from a resource format string, with the value from
            // StringTableReader inserted into it.
            ProductName = string.Format(Resources.ProductName, stringTableReader.GetProductName());
        }     
        
        #endregion



        #region public methods

        public string ProductName
        {
            get { return _productName; }
            set { SetProperty(ref _productName, value); }
        }

        private string _productName;

        public ICommand ExitCommand
        {
            get { return _exitCommand; }
            set { SetProperty(ref _exitCommand, value); }
        }
        
        public ICommand DeployCommand
        {
            get { return _deployCommand; }
            set { SetProperty(ref _deployCommand, value); }
        }

        public ICommand RemoveCommand
        {
            get { return _removeCommand; }
            set { SetProperty(ref _removeCommand, value); }
        }

        /// <summary>
        /// Typed as object so the service does not depend on a view technology. The controller
        /// stores the shell view model's View here.
        /// </summary>
        public object ShellView
        {
            get { return _shellView; }
            set { SetProperty(ref _shellView, value); }
        }

        #endregion
    }
}
