namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    /// <summary>
    /// Settings kept from one run of the program to the next.
    /// </summary>
    public interface IEnvironmentService
    {
        /// <summary>
        /// Gives default(T) for a key that has no value.
        /// </summary>
        T GetSetting<T>(string key);

        void SaveSetting(string key, object value);

        /// <summary>
        /// Writes the settings, so that the next run reads them.
        /// </summary>
        void SaveSettings();
    }
}
