/*
 * Keeps Settings values as name-attributed setting elements under one settings root in the config
 * folder's XML file. GetPropertyValues reloads the file on every call and matches each requested
 * property by name. SetPropertyValues rebuilds the whole file from the values it is given, so a
 * later load finds only those names.
 */
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PMM2Common;

namespace PMM2.WPF.Properties
{
    /// <summary>
    /// Keeps Settings as name/value pairs in ConfigFolder\Pmm2Settings.config (the file name
    /// ConstantsCollection.ConfigFileName gives). A setting missing from the file has its default.
    /// </summary>
    public class ConfigFolderSettingsProvider : SettingsProvider
    {
        #region Properties
        public override string ApplicationName { get; set; } = "PMM2.WPF";

        private static string SettingsFilePath => Path.Combine(new GetDriveInfo().ConfigFolder, "Pmm2Settings.config");
        #endregion Properties

        #region Methods
        public override void Initialize(string name, NameValueCollection config)
        {
            // A null provider name becomes the class name, since the base initializer rejects a
            // null name.
            base.Initialize(name ?? nameof(ConfigFolderSettingsProvider), config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // A missing file acts as an empty root, so every property gets its default.
            XElement stored = File.Exists(SettingsFilePath) ? XElement.Load(SettingsFilePath) : new XElement("settings");
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                // With duplicate names the first element wins.
                XElement setting = stored.Elements("setting").FirstOrDefault(s => (string)s.Attribute("name") == property.Name);
                values.Add(new SettingsPropertyValue(property)
                {
                    SerializedValue = setting != null ? setting.Value : property.DefaultValue,
                    IsDirty = false
                });
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // Each value's SerializedValue becomes the element text, and settings absent from the
            // collection are dropped.
            XElement stored = new XElement("settings",
                collection.Cast<SettingsPropertyValue>().Select(value => new XElement("setting", new XAttribute("name", value.Name), value.SerializedValue)));
            // Creates the folder first so the first save does not fail; this does nothing when the
            // folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFilePath));
            stored.Save(SettingsFilePath);
        }
        #endregion Methods
    }
}
