namespace Scada.WebEngine.DeploymentTool.Contracts.Views
{
    /// <summary>
    /// A wizard that a page can move on, as the Next button does.
    /// </summary>
    public interface IAutoNextView
    {
        void ToNextPage();
    }
}
