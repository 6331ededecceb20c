using System.Windows;
using System.Windows.Controls;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts.Views;

namespace Scada.WebEngine.DeploymentTool.Presentation.Views
{
    /// <summary>
    /// The navigation of the deploy and the remove wizard. The derived view holds a TabControl
    /// named Pages, a tab a page whose content is the page's view, and a button named NextButton.
    /// </summary>
    public class WizardView : UserControl, IAutoNextView
    {
        private readonly WizardType _wizardType;

        public WizardView(WizardType wizardType)
        {
            _wizardType = wizardType;
        }

        /// <summary>
        /// Leaves a page only when it is valid and does not ask to stay; the page reached is told
        /// so, and the last page has no Next.
        /// </summary>
        public void ToNextPage()
        {
            var pages = (TabControl)FindName("Pages");
            var leavingPage = GetPageViewModel(pages);
            if (leavingPage != null && (!leavingPage.IsValid || leavingPage.LeavingViewByNextAction()))
                return;

            pages.SelectedIndex++;
            if (pages.SelectedIndex == pages.Items.Count - 1)
                ((UIElement)FindName("NextButton")).Visibility = Visibility.Collapsed;

            var reachedPage = GetPageViewModel(pages);
            if (reachedPage != null)
                reachedPage.ReachViewByNextAction(this, _wizardType);
        }

        protected void NextButtonClick(object sender, RoutedEventArgs e)
        {
            ToNextPage();
        }

        /// <summary>
        /// The view model of the selected page, when it is a wizard page.
        /// </summary>
        private static IWizardViewModel GetPageViewModel(TabControl pages)
        {
            var view = ((TabItem)pages.SelectedItem).Content as FrameworkElement;
            return view == null ? null : view.DataContext as IWizardViewModel;
        }
    }
}
