/*
 * Runs the deployment tool's application lifecycle and top-level navigation. The constructor
 * forces the shell view model into existence, hands its view to the shell service, subscribes to
 * its Closing event and builds the exit, deploy and remove commands. Initialize must succeed
 * before Run: it takes a single-instance lock and only then publishes the commands on the shell
 * service. Run shows the start view inside the shell, and Shutdown saves settings and releases the
 * lock. The deploy and remove commands swap the shell's content for a view model resolved from the
 * composition container.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Waf.Applications;
using Scada.WebEngine.DeploymentTool.Applications.Properties;
using Scada.WebEngine.DeploymentTool.Applications.Services;
using Scada.WebEngine.DeploymentTool.Applications.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts.Services;

namespace Scada.WebEngine.DeploymentTool.Applications.Controllers
{
    [Export(typeof(IApplicationController))]
    internal class ApplicationController : IApplicationController
    {
        #region private fields

        /// <summary>
        /// Kept so view models are resolved at the moment they are needed: at Run, or when a
        /// command executes.
        /// </summary>
        private readonly CompositionContainer _compositionContainer;
        private readonly IEnvironmentService _environmentService;
        private readonly IDeployService _deployService;
        private readonly ShellService _shellService;
        private readonly IPresentationService _presentationService;
        private readonly DelegateCommand _exitCommand;
        private readonly DelegateCommand _deployCommand;
        private readonly DelegateCommand _removeCommand;
        private readonly ShellViewModel _shellViewModel;

        /// <summary>
        /// Assigned by Initialize and set back to null by Shutdown, so null means no lock is held.
        /// </summary>
        private SingleGlobalInstanceLock _singleGlobalInstanceLock;

        #endregion



        #region Ctor

        [ImportingConstructor]
        public ApplicationController(CompositionContainer compositionContainer,
            IEnvironmentService environmentService, IDeployService deployService, ShellService shellService, IPresentationService presentationService,
            Lazy<ShellViewModel> shellViewModel)
        {
            _compositionContainer = compositionContainer;
            _environmentService = environmentService;
            _deployService = deployService;
            _shellService = shellService;
            _presentationService = presentationService;

            // Reading Value here creates the shell view model right away, so its View exists
            // before it is handed to the shell service.
            _shellViewModel = shellViewModel.Value;
            shellService.ShellView = _shellViewModel.View;
            _shellViewModel.Closing += ShellViewModelClosing;

            // No can-execute predicate is given for exit, unlike deploy and remove, which ask the
            // deploy service.
            _exitCommand = new DelegateCommand(OnClose);
            _deployCommand = new DelegateCommand(OnDeployCommand, OnCanExecuteDeployCommand);
            _removeCommand = new DelegateCommand(OnRemoveCommand, OnCanExecuteRemoveCommand);
        }
        
        #endregion



        #region public methods

        /// <summary>
        /// Returns false when another instance already holds the lock, and the caller should then
        /// not call Run. The lock object is kept even on failure, so Shutdown still disposes it.
        /// Commands reach the shell service only on success.
        /// </summary>
        public bool Initialize()
        {
            _singleGlobalInstanceLock = new SingleGlobalInstanceLock();
            if (!_singleGlobalInstanceLock.IsCreated)
            {
                _presentationService.ShowError(Resources.ApplicationController_InstanceAlreadyStartedMessage);
                return false;
            }

            _shellService.ExitCommand = _exitCommand;
            _shellService.DeployCommand = _deployCommand;
            _shellService.RemoveCommand = _removeCommand;
            return true;
        }

        public void Run()
        {
            var startViewModel = _compositionContainer.GetExportedValue<StartViewModel>();
            _shellViewModel.ContentView = startViewModel.View;

            _shellViewModel.Show();
        }

        /// <summary>
        /// Settings are saved first, whether or not Initialize ran. The null check lets Shutdown
        /// run without Initialize or run twice.
        /// </summary>
        public void Shutdown()
        {
            _environmentService.SaveSettings();

            if (_singleGlobalInstanceLock != null)
            {
                _singleGlobalInstanceLock.Dispose();
                _singleGlobalInstanceLock = null;
            }
        }

        #endregion



        #region private methods

        private void OnClose()
        {
            _shellViewModel.Close();
        }



        #region Command Remove

        private bool OnCanExecuteRemoveCommand(object arg)
        {
            // This flag is only set during DeployService construction, so the command's enabled
            // state is fixed by what was available at startup.
            return _deployService.IsRemovePossible;
        }

        private void OnRemoveCommand(object obj)
        {
            // The profile name and the two sizes are passed through as given. The remove view then
            // replaces whatever content the shell showed before.
            _shellViewModel.SwitchSizeProfile("remove", 400, 600);
            var removeViewModel = _compositionContainer.GetExportedValue<RemoveViewModel>();
            _shellViewModel.ContentView = removeViewModel.View;
        }
        #endregion

        #region Command Deploy

        private bool OnCanExecuteDeployCommand(object arg)
        {
            return _deployService.IsDeployPossible;
        }

        private void OnDeployCommand(object obj)
        {
            // Same pattern as remove, with the "deploy" profile and 500 in place of 400.
            _shellViewModel.SwitchSizeProfile("deploy", 500, 600);
            var deployViewModel = _compositionContainer.GetExportedValue<DeployViewModel>();
            _shellViewModel.ContentView = deployViewModel.View;
        }

        #endregion

        private void ShellViewModelClosing(object sender, CancelEventArgs e)
        {
        }

        #endregion
    }
}
