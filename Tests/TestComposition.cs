using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.ReflectionModel;
using System.IO;
using Scada.WebEngine.DeploymentTool.Applications.Controllers;
using Scada.WebEngine.DeploymentTool.Applications.Services;
using Xunit;

namespace Scada.WebEngine.DeploymentTool.Tests
{
    /// <summary>
    /// Composes the Applications layer as the program does, less the two Windows-only parts
    /// (ShellService, ApplicationController), with the test views and services of TestParts.
    /// </summary>
    internal static class TestComposition
    {
        static TestComposition()
        {
            // Mono reads XDG_DATA_HOME for the local application data folder on each call, so the
            // tests' settings stay out of the real home folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        }

        public static CompositionContainer Create()
        {
            var applications = new FilteredCatalog(new AssemblyCatalog(typeof(ShellService).Assembly), part =>
            {
                var type = ReflectionModelServices.GetPartType(part).Value;
                return type != typeof(ShellService) && type != typeof(ApplicationController);
            });
            var container = new CompositionContainer(new AggregateCatalog(applications,
                new TypeCatalog(typeof(TestView), typeof(TestShellService), typeof(TestPresentationService))));
            container.ComposeExportedValue(container);
            return container;
        }
    }

    /// <summary>
    /// The tests that build a container run one after the other: they share the settings and the
    /// Packages folder.
    /// </summary>
    [CollectionDefinition("Composition", DisableParallelization = true)]
    public class CompositionCollection
    {
    }
}
