/*
 * Builds the MEF container from the Applications assembly and from this one, then resolves the
 * application controller. The controller either runs, or the program ends when the controller
 * cannot initialize. On exit the controller is shut down before the container and its catalog are
 * disposed.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Scada.WebEngine.DeploymentTool.Applications.Controllers;

namespace Scada.WebEngine.DeploymentTool.Presentation
{
    /// <summary>
    /// The start: composes the Applications and the Presentation parts with MEF and hands over to
    /// the application controller.
    /// </summary>
    public partial class App : Application
    {
        private AggregateCatalog _catalog;
        private CompositionContainer _container;
        private IApplicationController _applicationController;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            _catalog = new AggregateCatalog();
            _catalog.Catalogs.Add(new AssemblyCatalog(typeof(IApplicationController).Assembly));
            _catalog.Catalogs.Add(new AssemblyCatalog(typeof(App).Assembly));
            _container = new CompositionContainer(_catalog);
            // ApplicationController and DeployService import the container itself.
            _container.ComposeExportedValue(_container);

            _applicationController = _container.GetExportedValue<IApplicationController>();
            // When this is false, Run is skipped, but Shutdown still raises OnExit, so the
            // controller's Shutdown runs there as well.
            if (!_applicationController.Initialize())
            {
                Shutdown();
                return;
            }
            _applicationController.Run();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (_applicationController != null)
                _applicationController.Shutdown();
            // The container is disposed before the catalog it was built from.
            _container.Dispose();
            _catalog.Dispose();

            base.OnExit(e);
        }
    }
}
