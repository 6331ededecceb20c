/*
 * A package offered for deployment, known to callers only by its Name.
 */
namespace Scada.Common.Deployment.Contracts.Models
{
    public interface IPackage
    {
        string Name { get; }
    }
}
