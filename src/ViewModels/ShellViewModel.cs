/*
 * Controls the main window and remembers its placement for each named size profile in the
 * environment service's settings. Switching profile first saves the current bounds under the old
 * name. It then restores the new profile's bounds if they fit on the virtual screen and records
 * the new name. Closing the window saves the bounds once more. The view's Closing event is passed
 * on, so outside code can cancel the close.
 */
using Scada.WebEngine.DeploymentTool.Applications.Views;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Applications.ViewModels
{
    [Export]
    public class ShellViewModel : ViewModel<IShellView>
    {
        private readonly IPresentationService _presentationService;
        private readonly IShellService _shellService;
        private readonly IEnvironmentService _environmentService;
        private object _contentView;
        /// <summary>
        /// Empty until the first SwitchSizeProfile call, so that call's SaveProfile does nothing
        /// and the view's initial size never overwrites stored settings.
        /// </summary>
        private string _profileName;

        [ImportingConstructor]
        public ShellViewModel(IShellView view, IPresentationService presentationService, IShellService shellService, IEnvironmentService environmentService)
            : base(view)
        {
            _presentationService = presentationService;
            _shellService = shellService;
            _environmentService = environmentService;
            view.Closing += ViewClosing;
            view.Closed += ViewClosed;

            // Loads the default profile right away, with a minimum height of 250 and a minimum
            // width of 600.
            SwitchSizeProfile("default", 250, 600);
        }

        public void SwitchSizeProfile(string profileName, double minHeight, double minWidth)
        {
            SaveProfile();

            // Keys are the profile name plus a suffix; for the profile default they are
            // default_Left, default_Top, default_Width, default_Height and default_IsMaximized.
            var left = _environmentService.GetSetting<double>(string.Format("{0}_Left", profileName));
            var top = _environmentService.GetSetting<double>(string.Format("{0}_Top", profileName));
            var width = _environmentService.GetSetting<double>(string.Format("{0}_Width", profileName));
            var height = _environmentService.GetSetting<double>(string.Format("{0}_Height", profileName));

            // Bounds are applied only when the size is positive, the top-left corner lies on the
            // virtual screen and the size fits within it. For example, with a virtual screen
            // running from 0 to 1920, a stored Left of 1920 fails and the view keeps its current
            // position.
            if (width > 0 && height > 0 &&
                left >= _presentationService.VirtualScreenLeft && left < _presentationService.VirtualScreenLeft + _presentationService.VirtualScreenWidth &&
                top >= _presentationService.VirtualScreenTop && top < _presentationService.VirtualScreenTop + _presentationService.VirtualScreenHeight &&
                width <= _presentationService.VirtualScreenWidth && height <= _presentationService.VirtualScreenHeight)
            {
                ViewCore.Left = left;
                ViewCore.Top = top;
                ViewCore.Height = height;
                ViewCore.Width = width;
            }
            // The maximized state and the minimum size are applied even when the stored bounds
            // were rejected.
            ViewCore.IsMaximized = _environmentService.GetSetting<bool>(string.Format("{0}_IsMaximized", profileName));
            ViewCore.MinHeight = minHeight;
            ViewCore.MinWidth = minWidth;

            // Set last, so the SaveProfile at the start of the next switch writes under this
            // profile's name.
            _profileName = profileName;
        }

        public IShellService ShellService
        {
            get { return _shellService; }
        }

        public object ContentView
        {
            get { return _contentView; }
            set { SetProperty(ref _contentView, value); }
        }

        public void Show()
        {
            ViewCore.Show();
        }

        public void Close()
        {
            ViewCore.Close();
        }

        public event CancelEventHandler Closing;

        /// <summary>
        /// The view's own CancelEventArgs is passed on, so a handler that sets Cancel changes the
        /// args the view gets back.
        /// </summary>
        protected virtual void OnClosing(CancelEventArgs e)
        {
            if (Closing != null)
            {
                Closing(this, e);
            }
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            OnClosing(e);
        }

        /// <summary>
        /// Saves placement once the window has closed, so the final bounds of the current profile
        /// are kept.
        /// </summary>
        private void ViewClosed(object sender, EventArgs e)
        {
            SaveProfile();
        }

        private void SaveProfile()
        {
            if (string.IsNullOrEmpty(_profileName))
                return;

            _environmentService.SaveSetting(string.Format("{0}_Left", _profileName), ViewCore.Left);
            _environmentService.SaveSetting(string.Format("{0}_Top", _profileName), ViewCore.Top);
            _environmentService.SaveSetting(string.Format("{0}_Height", _profileName), ViewCore.Height);
            _environmentService.SaveSetting(string.Format("{0}_Width", _profileName), ViewCore.Width);
            _environmentService.SaveSetting(string.Format("{0}_IsMaximized", _profileName), ViewCore.IsMaximized);
        }
    }
}
