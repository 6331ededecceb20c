/*
 * Checks that a size profile's window bounds carry over to a new container through the saved
 * settings, and that saved bounds lying off the screen are not applied.
 */
using Scada.WebEngine.DeploymentTool.Applications.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Xunit;

namespace Scada.WebEngine.DeploymentTool.Tests
{
    [Collection("Composition")]
    public class ShellViewModelTest
    {
        [Fact]
        public void SwitchSizeProfileBringsBackTheBoundsOfTheLastRunThatLieOnTheScreen()
        {
            using (var container = TestComposition.Create())
            {
                var shellViewModel = container.GetExportedValue<ShellViewModel>();
                // These bounds are set while the default profile is active, and the second
                // container reads them back as the default profile's bounds.
                SetBounds((TestView)shellViewModel.View, 10, 20, 300, 400);
                shellViewModel.SwitchSizeProfile("deploy", 500, 600);
                // A left of 5000 is expected to lie off the screen, and these are the current
                // bounds when the deploy profile is left.
                SetBounds((TestView)shellViewModel.View, 5000, 30, 200, 100);
                shellViewModel.SwitchSizeProfile("remove", 400, 600);
                // Writes the settings, so that the next container reads them.
                container.GetExportedValue<IEnvironmentService>().SaveSettings();
            }

            using (var container = TestComposition.Create())
            {
                // The new shell view model chooses the "default" profile.
                var shellViewModel = container.GetExportedValue<ShellViewModel>();
                var view = (TestView)shellViewModel.View;
                Assert.Equal(new[] { 10.0, 20, 300, 400 }, new[] { view.Left, view.Top, view.Width, view.Height });

                // The deploy profile's saved bounds lie off the screen, so the view keeps its
                // bounds, while the first number, 500, becomes MinHeight.
                shellViewModel.SwitchSizeProfile("deploy", 500, 600);
                Assert.Equal(new[] { 10.0, 20, 300, 400 }, new[] { view.Left, view.Top, view.Width, view.Height });
                Assert.Equal(500, view.MinHeight);
            }
        }

        private static void SetBounds(TestView view, double left, double top, double width, double height)
        {
            view.Left = left;
            view.Top = top;
            view.Width = width;
            view.Height = height;
        }
    }
}
