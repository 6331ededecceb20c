using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// SingleGlobalInstanceLock names its mutex after this Guid.
[assembly: Guid("5d0f2a4e-8c1b-4b7a-9e3f-6a2d7c4b1e90")]

[assembly: InternalsVisibleTo("Scada.WebEngine.DeploymentTool.Tests")]
