/*
 * Test doubles that MEF composes in place of the WPF views and the shell and presentation
 * services. TestView exports every view contract and is created anew for each import (NonShared);
 * its members do nothing except ToNextPage, which records the call, and BeginInvoke, which runs
 * the delegate at once. TestPresentationService reports a fixed 1920 by 1080 virtual screen, turns
 * ShowError into an InvalidOperationException and keeps copied text in Clipboard.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using NLog;
using Scada.WebEngine.DeploymentTool.Applications.Views;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Contracts.Views;

namespace Scada.WebEngine.DeploymentTool.Tests
{
    /// <summary>
    /// Stands in for the WPF views, which do not run here; a new one for each view model.
    /// </summary>
    [Export(typeof(IShellView)), Export(typeof(IStartView)), Export(typeof(IDeployView)), Export(typeof(IRemoveView))]
    [Export(typeof(IDeploySelectionView)), Export(typeof(IRemoveSelectionView))]
    [Export(typeof(IValidationView)), Export(typeof(IProgressView))]
    [Export(typeof(IDeploySettingsView)), Export(typeof(ISecuritySettingsView)), Export(typeof(IRemoveSettingsView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TestView : IShellView, IStartView, IDeployView, IRemoveView, IDeploySelectionView,
        IRemoveSelectionView, IValidationView, IProgressView, IDeploySettingsView, ISecuritySettingsView,
        IRemoveSettingsView, IAutoNextView
    {
        public object DataContext { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Width { get; set; }
        public double MinWidth { get; set; }
        public double Height { get; set; }
        public double MinHeight { get; set; }
        public bool IsMaximized { get; set; }
        /// <summary>
        /// Set only by ToNextPage, so a test can check that the call happened.
        /// </summary>
        public bool ToNextPageCalled { get; private set; }

        /// <summary>
        /// Handlers are dropped, so Closing and Closed never fire.
        /// </summary>
        public event CancelEventHandler Closing { add { } remove { } }
        public event EventHandler Closed { add { } remove { } }

        public void Show() { }
        public void Close() { }
        public void LogText(LogLevel logLevel, string log) { }
        public void CopyToClipboard() { }
        public void ClearLog() { }
        public void ToNextPage() { ToNextPageCalled = true; }

        public void BeginInvoke(Delegate methodDelegate)
        {
            // Runs synchronously on the caller's thread rather than queueing; the lock keeps two
            // callers from running delegates at the same time.
            lock (this)
                methodDelegate.DynamicInvoke();
        }
    }

    [Export(typeof(IShellService))]
    public class TestShellService : IShellService
    {
        public string ProductName { get; set; }
        public object ShellView { get; set; }
        public ICommand ExitCommand { get; set; }
        public ICommand DeployCommand { get; set; }
        public ICommand RemoveCommand { get; set; }
    }

    /// <summary>
    /// The untyped Export lets a test import this class itself and read Clipboard.
    /// </summary>
    [Export(typeof(IPresentationService)), Export]
    public class TestPresentationService : IPresentationService
    {
        public double VirtualScreenLeft { get { return 0; } }
        public double VirtualScreenTop { get { return 0; } }
        public double VirtualScreenWidth { get { return 1920; } }
        public double VirtualScreenHeight { get { return 1080; } }
        public string Clipboard { get; private set; }

        public void ShowError(string message) { throw new InvalidOperationException(message); }
        public void CopyToClipboard(string text) { Clipboard = text; }
    }
}
