/*
 * Drives the progress page, which runs a deploy or a removal and shows its live status and log.
 * The page hands its own Progress object to the deploy service, which reports through it, and the
 * event handlers copy each report into bindable properties. An added NLog target and rule send
 * messages from the logger named ProgressLogger, at every level, to the view's log. Entering the
 * page clears the log and starts the operation that matches the wizard type.
 */
using Scada.WebEngine.DeploymentTool.Applications.Services;
using Scada.WebEngine.DeploymentTool.Applications.Views;
using Scada.WebEngine.DeploymentTool.Contracts;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts.Views;
using System.ComponentModel.Composition;
using System.Waf.Applications;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    [Export]
    public class ProgressViewModel : ViewModel<IProgressView>, IWizardViewModel
    {
        private readonly WpfLogTarget _wpfLogTarget;
        private string _progressText;
        private int _progressValue;
        private bool _isInProgress;
        private bool _isProgressSuccessfull;
        private bool _hasProgressFailed;

        [ImportingConstructor]
        public ProgressViewModel(IProgressView view, IDeployService deployService)
            : base(view)
        {
            DeployService = deployService;
            // Lets the service ask for the page's log to be copied without holding a reference to
            // the view.
            DeployService.CopyProgressLogToClipboard = () => ViewCore.CopyToClipboard();

            Progress = new Progress();
            Progress.ProgressChanged += (sender, e) =>
                {
                    ProgressValue = e.ProgressValue;
                    ProgressText = e.ProgressText;
                };
            Progress.ProgressStarted += (sender, e) => IsInProgress = true;
            // Failure is simply the inverse of success here; the event's error flag is not read,
            // unlike on the validation page.
            Progress.ProgressCompleted += (sender, e) =>
                {
                    IsInProgress = false;
                    IsProgressSuccessfull = e.IsSuccessfull;
                    HasProgressFailed = !e.IsSuccessfull;
                };

            _wpfLogTarget = new WpfLogTarget();
            _wpfLogTarget.Log += LogText;
            // Reuses the current NLog configuration when there is one, so targets and rules added
            // earlier are kept; assigning it back puts the new rule into effect.
            LoggingConfiguration config = LogManager.Configuration ?? new LoggingConfiguration();
            config.AddTarget("ProgressTarget", _wpfLogTarget);
            // Trace is NLog's lowest level, so every message from this logger reaches the target.
            config.LoggingRules.Add(new LoggingRule("ProgressLogger", LogLevel.Trace, _wpfLogTarget));
            LogManager.Configuration = config;
            LogManager.Configuration.Reload();
        }

        /// <summary>
        /// Forwards each message to the view on the thread that logged it; unlike the validation
        /// page, nothing here queues it through BeginInvoke.
        /// </summary>
        private void LogText(LogLevel logLevel, string log)
        {
            ViewCore.LogText(logLevel, log);
        }

        public void ReachViewByNextAction(IAutoNextView autoNextView, WizardType wizardType)
        {
            ViewCore.ClearLog();

            // Any other wizard type leaves the log cleared and starts nothing.
            if (wizardType == WizardType.Deploy)
            {
                DeployService.Deploy(Progress);
            }
            else if (wizardType == WizardType.Remove)
            {
                DeployService.Remove(Progress);
            }
        }

        public IProgress Progress { get; private set; }
        public IDeployService DeployService { get; private set; }

        public string ProgressText
        {
            get { return _progressText; }
            set { SetProperty(ref _progressText, value); }
        }

        public int ProgressValue
        {
            get { return _progressValue; }
            set { SetProperty(ref _progressValue, value); }
        }

        public bool IsInProgress
        {
            get { return _isInProgress; }
            set { SetProperty(ref _isInProgress, value); }
        }

        public bool IsProgressSuccessfull
        {
            get { return _isProgressSuccessfull; }
            set { SetProperty(ref _isProgressSuccessfull, value); }
        }

        public bool HasProgressFailed
        {
            get { return _hasProgressFailed; }
            set { SetProperty(ref _hasProgressFailed, value); }
        }

        public bool IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// Clears the log on leaving, so output from the finished run is not shown on the next
        /// visit.
        /// </summary>
        public bool LeavingViewByNextAction()
        {
            ViewCore.ClearLog();
            return false;
        }

        /// <summary>
        /// Explicit implementation that hands the view to the wizard as a plain object.
        /// </summary>
        object IWizardViewModel.View
        {
            get { return View; }
        }
    }
}
