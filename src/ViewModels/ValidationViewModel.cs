/*
 * Runs validation when the wizard reaches this page and gathers the validation log into a list the
 * view binds to. Messages at Info and above from the logger named ValidationLogger pass through an
 * NLog target, which queues each one onto the view's thread with BeginInvoke before it is added to
 * the list. Progress reports from the deploy service update bindable status properties, and a
 * successful finish moves the wizard on through the view passed in on entry. The service can also
 * ask the page to copy the list to the clipboard.
 */
using NLog;
using NLog.Config;
using NLog.Targets;
using Scada.WebEngine.DeploymentTool.Applications.Services;
using Scada.WebEngine.DeploymentTool.Applications.Views;
using Scada.WebEngine.DeploymentTool.Contracts;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts.Views;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    [Export]
    public class ValidationViewModel : ViewModel<IValidationView>, IWizardViewModel
    {
        private readonly IPresentationService _presentationService;
        private readonly IShellService _shellService;
        private readonly WpfLogTarget _wpfLogTarget;

        /// <summary>
        /// Writable list behind the read-only ValidationList; it is changed only through
        /// BeginInvoke, on the view's thread.
        /// </summary>
        private readonly ObservableCollection<Tuple<LogLevel, string>> _validationList;
        /// <summary>
        /// Replaced on every entry to the page; it is null before the first entry, so a completion
        /// reported then does not move the wizard on.
        /// </summary>
        private IAutoNextView _autoNextView;

        private string _progressText;
        private int _progressValue;
        private bool _isInProgress;
        private bool _isProgressSuccessfull;
        private bool _hasProgressFailed;

        [ImportingConstructor]
        public ValidationViewModel(IValidationView view, IDeployService deployService, IPresentationService presentationService, IShellService shellService)
            : base(view)
        {
            _presentationService = presentationService;
            _shellService = shellService;
            DeployService = deployService;
            // The service receives a delegate, not this object, and can call it to copy the
            // current list.
            DeployService.CopyValidationLogToClipboard = CopyToClipboard;

            Progress = new Progress();
            Progress.ProgressChanged += (sender, e) =>
                {
                    ProgressValue = e.ProgressValue;
                    ProgressText = e.ProgressText;
                };
            Progress.ProgressStarted += (sender, e) => IsInProgress = true;
            Progress.ProgressCompleted += (sender, e) =>
                {
                    IsInProgress = false;
                    // Validation that finishes without an error but is not successful shows as
                    // neither passed nor failed, and does not advance.
                    IsProgressSuccessfull = e.IsSuccessfull;
                    HasProgressFailed = e.IsErrorOccurred;
                    // Moves on only when the result is successful; the error flag plays no part in
                    // this decision.
                    if (e.IsSuccessfull && _autoNextView != null)
                    {
                        _autoNextView.ToNextPage();
                    }
                };

            _validationList = new ObservableCollection<Tuple<LogLevel, string>>();
            ValidationList = new ReadOnlyObservableCollection<Tuple<LogLevel, string>>(_validationList);

            _wpfLogTarget = new WpfLogTarget();
            _wpfLogTarget.Log += LogText;
            // Reuses any existing NLog configuration, so targets and rules added earlier, such as
            // the progress page's, are kept alongside this one.
            LoggingConfiguration config = LogManager.Configuration ?? new LoggingConfiguration();
            config.AddTarget("ValidationTarget", _wpfLogTarget);
            // Info and above only: Trace and Debug messages from the validation logger never reach
            // the list.
            config.LoggingRules.Add(new LoggingRule("ValidationLogger", LogLevel.Info, _wpfLogTarget));
            LogManager.Configuration = config;
            LogManager.Configuration.Reload();
        }

        /// <summary>
        /// Builds a header row of the level and message captions joined by the resource separator,
        /// then one row per entry; an entry at level Warn with message M becomes Warn, the
        /// separator and M, followed by a newline. Any exception while building or copying shows an
        /// error message instead of propagating.
        /// </summary>
        private void CopyToClipboard()
        {
            try
            {
                var sb = new StringBuilder();
                sb.Append(Properties.Resources.Clipboard_Header_Level);
                sb.Append(Properties.Resources.Clipboard_Separator);
                sb.Append(Properties.Resources.Clipboard_Header_Message);
                sb.Append(Environment.NewLine);
                foreach (var item in _validationList.ToArray())
                {
                    // Level.Name gives NLog's level name, such as Info or Error.
                    sb.Append(item.Item1.Name);
                    sb.Append(Properties.Resources.Clipboard_Separator);
                    sb.Append(item.Item2);
                    sb.Append(Environment.NewLine);
                }
                _presentationService.CopyToClipboard(sb.ToString());
            }
            catch (Exception)
            {
                _presentationService.ShowError(Properties.Resources.Clipboard_CannotCopyToClipboard);
                return;
            }
        }

        private void LogText(LogLevel logLevel, string message)
        {
            // Queued with BeginInvoke so the collection the view observes changes on the view's
            // thread, even when NLog writes from another thread.
            ViewCore.BeginInvoke(() => _validationList.Add(new Tuple<LogLevel, string>(logLevel, message)));
        }

        public bool IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// Returns false and, unlike the progress page, leaves the list in place.
        /// </summary>
        public bool LeavingViewByNextAction()
        {
            return false;
        }

        public void ReachViewByNextAction(IAutoNextView autoNextView, WizardType wizardType)
        {
            _autoNextView = autoNextView;
            // Cleared through BeginInvoke too, so entries still queued from an earlier run are
            // added before this clear.
            ViewCore.BeginInvoke(() => _validationList.Clear());
            // Started after the clear is queued, so any entries it logs are queued behind that
            // clear.
            DeployService.Validate(Progress);
        }

        public ReadOnlyObservableCollection<Tuple<LogLevel, string>> ValidationList { get; private set; }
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

        /// <summary>
        /// Explicit implementation that hands the view to the wizard as a plain object.
        /// </summary>
        object IWizardViewModel.View
        {
            get { return View; }
        }
    }
}
