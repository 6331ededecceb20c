/*
 * Shows the job log in a text box exported as IProgressView. Lines from any thread are queued to
 * the UI thread, and the whole text can be copied or cleared.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using NLog;
using Scada.WebEngine.DeploymentTool.Applications.Views;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    [Export(typeof(IProgressView))]
    public partial class ProgressView : UserControl, IProgressView
    {
        public ProgressView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called from the logging threads; the line is appended on the view's Dispatcher.
        /// </summary>
        public void LogText(LogLevel logLevel, string log)
        {
            // Each line is the level name, the separator, the message and a new line. BeginInvoke
            // returns at once, so the logging thread does not wait for the UI.
            Dispatcher.BeginInvoke(new Action(() =>
                Log.AppendText(logLevel.Name + Applications.Properties.Resources.Clipboard_Separator + log + Environment.NewLine)));
        }

        public void CopyToClipboard()
        {
            Clipboard.SetText(Log.Text);
        }

        public void ClearLog()
        {
            Log.Clear();
        }
    }
}
