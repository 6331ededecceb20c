/*
 * An application offered for removal; in the tests its Name is its directory path.
 */
namespace Scada.Common.Deployment.Contracts.Models
{
    public interface IApplication
    {
        string Name { get; }
    }
}
