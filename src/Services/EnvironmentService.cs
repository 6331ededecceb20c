/*
 * Keeps string settings in a dictionary loaded from Settings.xml under the local application data
 * folder, if that file exists. GetSetting and SaveSetting convert values with the invariant
 * culture, so stored values do not depend on the user's culture. SaveSetting changes only memory;
 * SaveSettings writes the whole dictionary back to the file, creating the folder first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Scada.WebEngine.DeploymentTool.Contracts.Services;

namespace Scada.WebEngine.DeploymentTool.Applications.Services
{
    /// <summary>
    /// Keeps the settings as key and value pairs in an XML file in the tool's own folder under the
    /// user's local application data folder. The file is read when the service is created and
    /// written by SaveSettings.
    /// </summary>
    [Export(typeof(IEnvironmentService))]
    internal class EnvironmentService : IEnvironmentService
    {
        #region private fields

        private readonly string _settingsFile;
        private readonly Dictionary<string, string> _settings;

        #endregion



        #region Ctor

        public EnvironmentService()
        {
            _settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Scada.WebEngine.DeploymentTool", "Settings.xml");
            // ToDictionary throws on duplicate Key attributes, or on a Setting without a Key,
            // since that gives a null key.
            _settings = File.Exists(_settingsFile)
                ? XDocument.Load(_settingsFile).Root.Elements("Setting").ToDictionary(
                    setting => (string)setting.Attribute("Key"), setting => (string)setting.Attribute("Value"))
                : new Dictionary<string, string>();
        }

        #endregion



        #region public methods

        public T GetSetting<T>(string key)
        {
            string value;
            // A missing key yields default(T), for example null for string or 0 for int. A stored
            // value that cannot convert to T throws.
            if (!_settings.TryGetValue(key, out value))
                return default(T);

            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public void SaveSetting(string key, object value)
        {
            _settings[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public void SaveSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_settingsFile));
            // Replaces the whole file with every key, including those loaded at startup.
            new XElement("Settings", _settings.Select(setting => new XElement("Setting",
                new XAttribute("Key", setting.Key), new XAttribute("Value", setting.Value)))).Save(_settingsFile);
        }

        #endregion
    }
}
