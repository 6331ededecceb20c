/*
 * Combines every package deploy service and application remove service exported into the
 * composition container and presents them as a single service. SelectPackage and SelectApplication
 * find the first service that lists the given item, remember it and reload the prerequisite
 * messages from its precondition check. Validate, Deploy and Remove then run the remembered
 * service's work on a BackgroundWorker, forward each progress text to the caller and to an NLog
 * logger, and report the outcome. Busy flags raised while work runs disable the clipboard copy
 * commands, whose actions are supplied from outside. Global preconditions are evaluated once, in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Runtime.Serialization;
using System.Waf.Applications;
using System.Waf.Foundation;
using System.Windows.Input;
using NLog;
using Scada.Common;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Applications.Properties;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using IProgress = Scada.WebEngine.DeploymentTool.Contracts.IProgress;

namespace Scada.WebEngine.DeploymentTool.Applications.Services
{
    [Export(typeof(IDeployService))]
    internal class DeployService : Model, IDeployService
    {
        #region Private Fields

        /// <summary>
        /// Loggers are looked up by name, so the NLog configuration decides where the logs go.
        /// Deploy and remove write to the progress logger, and validate writes to the validation
        /// logger.
        /// </summary>
        private static readonly Logger ProgressLogger = LogManager.GetLogger("ProgressLogger");
        private static readonly Logger ValidationLogger = LogManager.GetLogger("ValidationLogger");

        /// <summary>
        /// Null until SelectPackage finds the package. Validate and Deploy fail in their DoWork
        /// handlers while it is still null.
        /// </summary>
        private IPackageDeployService _selectedPackageService;
        private readonly IEnumerable<IPackageDeployService> _availablePackageDeployServices;

        private IApplicationRemoveService _selectedApplicationRemoveService;
        private readonly IEnumerable<IApplicationRemoveService> _availableApplicationRemoveServices;

        /// <summary>
        /// Each flag is set just before its worker starts and cleared in that worker's completion
        /// handler. The can-execute checks of the copy commands read them.
        /// </summary>
        private bool _validationExecuting;
        private bool _deployExecuting;
        private bool _removeExecuting;

        #endregion

        #region Ctor
        
        [ImportingConstructor]
        public DeployService(CompositionContainer compositionContainer)
        {
            _copyProgressLogToClipboardCommand = new DelegateCommand(OnCopyProgressLogToClipboardCommand,
                OnCanCopyProgressLogToClipboardCommand);
            _copyValidationLogToClipboardCommand = new DelegateCommand(OnCopyValidationLogToClipboardCommand,
                OnCanCopyValidationLogToClipboardCommand);

            // Both sequences are enumerated again by every later query, so the order in which the
            // container returns services decides which one wins a selection.
            _availablePackageDeployServices = compositionContainer.GetExportedValues<IPackageDeployService>();
            _availableApplicationRemoveServices = compositionContainer.GetExportedValues<IApplicationRemoveService>();
            PrerequisitesMessages = new ObservableCollection<string>();
            PackagePrerequisitesMessages = new ObservableCollection<string>();
            // Runs only here, so IsDeployPossible, IsRemovePossible and PrerequisitesMessages
            // describe the services as they were at construction.
            ValidateGlobalPreconditions();
        }

        #endregion


        #region public Properties

        /// <summary>
        /// Null until a package has been selected. The same holds for the security settings below,
        /// and for the remove settings until an application has been selected.
        /// </summary>
        public IWizardViewModel DeploySettingsViewModel
        {
            get { return _selectedPackageService?.DeploySettingsViewModel; }
        }

        public IWizardViewModel SecuritySettingsViewModel
        {
            get { return _selectedPackageService?.SecuritySettingsViewModel; }
        }

        public IWizardViewModel RemoveSettingsViewModel
        {
            get { return _selectedApplicationRemoveService?.RemoveSettingsViewModel; }
        }

        #endregion



        #region Clipboard support

        private readonly DelegateCommand _copyProgressLogToClipboardCommand;
        public ICommand CopyProgressLogToClipboardCommand { get { return _copyProgressLogToClipboardCommand; } }

        private readonly DelegateCommand _copyValidationLogToClipboardCommand;
        public ICommand CopyValidationLogToClipboardCommand { get { return _copyValidationLogToClipboardCommand; } }

        /// <summary>
        /// Assigned by whoever owns the log views. While an action is null, its command does
        /// nothing.
        /// </summary>
        public Action CopyProgressLogToClipboard { get; set; }
        public Action CopyValidationLogToClipboard { get; set; }


        #region Commands

        #region CopyValidationLogToClipboard command

        private bool OnCanCopyValidationLogToClipboardCommand(object o)
        {
            return !_validationExecuting;
        }

        private void OnCopyValidationLogToClipboardCommand(object obj)
        {
            CopyValidationLogToClipboard?.Invoke();
        }

        #endregion


        #region CopyProgressLogToClipboard command

        /// <summary>
        /// Deploy and remove share the progress logger, so copying is blocked while either one is
        /// running.
        /// </summary>
        private bool OnCanCopyProgressLogToClipboardCommand(object o)
        {
            return !_deployExecuting && !_removeExecuting;
        }

        private void OnCopyProgressLogToClipboardCommand(object obj)
        {
            CopyProgressLogToClipboard?.Invoke();
        }

        #endregion

        #endregion Commands

        #endregion Clipboard support



        #region global preconditions

        public bool IsDeployPossible { get; private set; }
        public bool IsRemovePossible { get; private set; }

        /// <summary>
        /// Computed on each read. Only the package-level pair below gets change notifications,
        /// raised from UpdatePackagePrerequisites.
        /// </summary>
        public bool ArePrerequisitesMissing { get { return PrerequisitesMessages.Any(); } }
        public bool ArePrerequisitesSolved { get { return !ArePrerequisitesMissing; } }
        public ObservableCollection<string> PrerequisitesMessages { get; private set; }

        public bool ArePackagePrerequisitesMissing { get { return PackagePrerequisitesMessages.Any(); } }
        public bool ArePackagePrerequisitesSolved { get { return !ArePackagePrerequisitesMissing; } }
        public ObservableCollection<string> PackagePrerequisitesMessages { get; private set; }

        public IEnumerable<IPackage> AvailablePackages
        {
            get
            {
                // Flattens the packages of all services and is recomputed on each access. A
                // package listed by two services appears twice.
                return _availablePackageDeployServices.SelectMany(x => x.AvailablePackages);
            }
        }

        public IEnumerable<IApplication> RemovableApplications
        {
            get
            {
                return _availableApplicationRemoveServices.SelectMany(x => x.RemovableApplications);
            }
        }

        #endregion


        #region private methods

        /// <summary>
        /// Replaces the list instead of appending to it. The two derived flags have no backing
        /// field, so their change events are raised here by hand.
        /// </summary>
        private void UpdatePackagePrerequisites(IEnumerable<string> validationMessages)
        {
            PackagePrerequisitesMessages.Clear();
            foreach (string validationMessage in validationMessages)
                PackagePrerequisitesMessages.Add(validationMessage);

            RaisePropertyChanged("ArePackagePrerequisitesMissing");
            RaisePropertyChanged("ArePackagePrerequisitesSolved");
        }

        #endregion



        #region public methods

        /// <summary>
        /// Items are compared by reference. Example: services A and B are available, and only B
        /// lists the package. A is skipped, B becomes the selected service, and B's package
        /// preconditions fill the message list. If no service lists the package, the exception is
        /// thrown and the previous selection stays.
        /// </summary>
        public void SelectPackage(IPackage package)
        {
            ArgumentValidation.Validate("package", package);

            foreach (var deployService in _availablePackageDeployServices)
            {
                if (deployService.AvailablePackages.Any(element => element == package))
                {
                    _selectedPackageService = deployService;
                    _selectedPackageService.SelectPackage(package);
                    UpdatePackagePrerequisites(_selectedPackageService.ValidatePackagePreconditions());
                    return;
                }
            }
            throw new DeployServiceException("Selected package not found in the available packages.");
        }

        /// <summary>
        /// Matches an application the same way as SelectPackage matches a package. The remove
        /// service's preconditions go into the same PackagePrerequisitesMessages list that package
        /// selection uses.
        /// </summary>
        public void SelectApplication(IApplication application)
        {
            ArgumentValidation.Validate("application", application);


            foreach (var applicationRemoveService in _availableApplicationRemoveServices)
            {
                if (applicationRemoveService.RemovableApplications.Any(element => element == application))
                {
                    _selectedApplicationRemoveService = applicationRemoveService;
                    _selectedApplicationRemoveService.SelectApplication(application);
                    UpdatePackagePrerequisites(applicationRemoveService.ValidateApplicationPreconditions());
                    return;
                }
            }
            throw new DeployServiceException("Selected application not found in the available applications.");
        }




        /// <summary>
        /// The order matters: the flag is set and the commands are refreshed, the start is
        /// reported, and only then does the worker run. This way the caller sees the start before
        /// any progress. The progress handler casts UserState to string, which holds because
        /// PackageProgress passes its text there.
        /// </summary>
        public void Validate(IProgress progress)
        {
            var backgroundWorker = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };
            backgroundWorker.DoWork += BackgroundWorker_DoWork_Validate;
            backgroundWorker.ProgressChanged += (sender, e) =>
            {
                var text = (string)e.UserState;
                ValidationLogger.Info(text);
                progress.ReportProgressChanged(e.ProgressPercentage, text);
            };
            backgroundWorker.RunWorkerCompleted += (sender, e) =>
            {
                // Reset first, so the copy command is enabled again whatever the outcome.
                _validationExecuting = false;
                UpdateCommands();
                // Item1 is success and Item2 is error, as packed by
                // BackgroundWorker_DoWork_Validate; if DoWork threw, e.Result throws, so an error
                // is reported instead.
                var result = e.Error != null ? new Tuple<bool, bool>(false, true) : (Tuple<bool, bool>) e.Result;
                progress.ReportProgressCompleted(result.Item1, result.Item2);
            };
            _validationExecuting = true;
            UpdateCommands();
            progress.ReportProgressStarted();
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. An exception thrown here reaches the completion handler as
        /// e.Error instead of surfacing to the caller.
        /// </summary>
        private void BackgroundWorker_DoWork_Validate(object sender, DoWorkEventArgs e)
        {
            if (_selectedPackageService == null)
                throw new DeployServiceException("Validate: Package service not selected!");

            // Wraps the running worker so that the selected service's ReportProgress calls raise
            // ProgressChanged, which reaches the handler set up in Validate. The service sets the
            // outcome flags on this object before returning.
            var progress = new PackageProgress(sender as BackgroundWorker);

            _selectedPackageService.Validate(progress);

            e.Result = new Tuple<bool, bool>(progress.IsSuccessfull, progress.IsErrorOccurred);
        }



        /// <summary>
        /// Works the same way as Validate, but logs to the progress logger and carries back only
        /// the error flag.
        /// </summary>
        public void Deploy(IProgress progress)
        {
            var backgroundWorker = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };
            backgroundWorker.DoWork += BackgroundWorker_DoWork_Deploy;
            backgroundWorker.ProgressChanged += (sender, e) =>
            {
                var text = (string)e.UserState;
                ProgressLogger.Info(text);
                progress.ReportProgressChanged(e.ProgressPercentage, text);
            };
            backgroundWorker.RunWorkerCompleted += (sender, e) =>
            {
                _deployExecuting = false;
                UpdateCommands();
                // e.Result holds IsErrorOccurred, so success is its negation; if DoWork threw,
                // e.Result throws, so an error is reported instead.
                var result = e.Error != null || (bool) e.Result;
                // Example: the service finished with IsErrorOccurred false, so result is false and
                // completion is reported as success true, error false.
                progress.ReportProgressCompleted(!result, result);
            };
            _deployExecuting = true;
            UpdateCommands();
            progress.ReportProgressStarted();
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. If no package service is selected, the throw becomes e.Error
        /// and is reported as an error.
        /// </summary>
        private void BackgroundWorker_DoWork_Deploy(object sender, DoWorkEventArgs e)
        {
            if (_selectedPackageService == null)
                throw new DeployServiceException("Deploy: Package service not selected!");

            var progress = new PackageProgress(sender as BackgroundWorker);

            _selectedPackageService.Deploy(progress);

            e.Result = progress.IsErrorOccurred;
        }



        /// <summary>
        /// Works the same way as Deploy, but runs the selected application remove service and uses
        /// its own busy flag.
        /// </summary>
        public void Remove(IProgress progress)
        {
            var backgroundWorker = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };
            backgroundWorker.DoWork += BackgroundWorker_DoWork_Remove;
            backgroundWorker.ProgressChanged += (sender, e) =>
            {
                var text = (string)e.UserState;
                ProgressLogger.Info(text);
                progress.ReportProgressChanged(e.ProgressPercentage, text);
            };
            backgroundWorker.RunWorkerCompleted += (sender, e) =>
            {
                _removeExecuting = false;
                UpdateCommands();
                // Same packing as in Deploy: e.Result is IsErrorOccurred, read only if DoWork did
                // not throw.
                var result = e.Error != null || (bool)e.Result;
                progress.ReportProgressCompleted(!result, result);
            };
            _removeExecuting = true;
            UpdateCommands();
            progress.ReportProgressStarted();
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Needs SelectApplication to have succeeded first. Otherwise the throw reaches completion
        /// as an error.
        /// </summary>
        private void BackgroundWorker_DoWork_Remove(object sender, DoWorkEventArgs e)
        {
            if (_selectedApplicationRemoveService == null)
                throw new DeployServiceException("Remove: Package service not selected!");

            var progress = new PackageProgress(sender as BackgroundWorker);

            _selectedApplicationRemoveService.Remove(progress);

            e.Result = progress.IsErrorOccurred;
        }

        #endregion



        #region private methods

        /// <summary>
        /// Example: if no service offers any package, the missing-packages message is added and
        /// IsDeployPossible stays false. IsRemovePossible is decided separately, from removable
        /// applications alone.
        /// </summary>
        private void ValidateGlobalPreconditions()
        {
            if (!AvailablePackages.Any())
                PrerequisitesMessages.Add(Resources.DeployService_Prerequisite_PackagesMissing);

            IsDeployPossible = false;
            IsRemovePossible = false;
            if (_availablePackageDeployServices.Any(
                    packageDeployService => packageDeployService.AvailablePackages.Any()))
                IsDeployPossible = true;

            if (_availableApplicationRemoveServices.Any(
                    applicationRemoveService => applicationRemoveService.RemovableApplications.Any()))
                IsRemovePossible = true;
        }

        /// <summary>
        /// Both commands are refreshed whichever operation changed state, because the progress
        /// command depends on two flags and the validation command on one.
        /// </summary>
        private void UpdateCommands()
        {
            _copyProgressLogToClipboardCommand.RaiseCanExecuteChanged();
            _copyValidationLogToClipboardCommand.RaiseCanExecuteChanged();
        }

        #endregion

    }

    #region Exception

    /// <summary>
    /// Thrown when a selection names an unknown item or when work starts without a selected
    /// service. The protected constructor supports the [Serializable] attribute.
    /// </summary>
    [Serializable]
    public class DeployServiceException : Exception
    {
        public DeployServiceException()
        { }

        public DeployServiceException(string message)
            : base(message)
        { }

        public DeployServiceException(string message, Exception inner)
            : base(message, inner)
        { }

        protected DeployServiceException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        { }
    }

    #endregion
}
