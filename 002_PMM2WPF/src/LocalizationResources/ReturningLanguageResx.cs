using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Xml.Linq;
using PMM2Common;

namespace PMM2.WPF.LocalizationResources
{
    /// <summary>
    /// The resource manager behind AppResources when a translation exists: it reads the selected
    /// language's translation file (AppResources.{code}.resx, copied into the translations folder by
    /// SystemInfoPage's language update) and returns the program's own strings for keys the file
    /// lacks. The selected language is kept as its LanguageEnum number in the file that
    /// GetDriveInfo.SelectedLanguageEnumFilePath names.
    /// </summary>
    public class ReturningLanguageResx : ResourceManager
    {
        #region Fields
        /// <summary>
        /// Translation file codes in LanguageEnum order (English, Spanish, French, German, Chinese).
        /// </summary>
        private static readonly string[] _LanguageFileCodes = { "en", "es", "fr", "de", "zh" };
        private readonly Dictionary<string, string> _Translations = new Dictionary<string, string>();
        #endregion Fields

        #region Properties
        public bool LanguageFileExist { get; private set; }
        #endregion Properties

        #region Ctors
        public ReturningLanguageResx() : base("PMM2.WPF.LocalizationResources.AppResources", typeof(ReturningLanguageResx).Assembly)
        {
            // GetDriveInfo is used rather than ConstantsCollection, whose initializers read
            // AppResources and so come back here.
            int language = GetSelectedLanguage();
            if (language < 0 || language >= _LanguageFileCodes.Length)
                return;

            string languageFile = Path.Combine(new GetDriveInfo().TranslationFolderPath, $"AppResources.{_LanguageFileCodes[language]}.resx");
            if (File.Exists(languageFile))
            {
                foreach (XElement data in XDocument.Load(languageFile).Root.Elements("data"))
                {
                    XElement value = data.Element("value");
                    if (value != null)
                        _Translations[(string)data.Attribute("name")] = value.Value;
                }
                LanguageFileExist = true;
            }
        }
        #endregion Ctors

        #region Methods
        public override string GetString(string name, CultureInfo culture)
        {
            return _Translations.TryGetValue(name, out string translation) ? translation : base.GetString(name, culture);
        }

        /// <summary>
        /// The saved LanguageEnum number, or 0 (English) when none is saved.
        /// </summary>
        public static int GetSelectedLanguage()
        {
            string selectionFile = new GetDriveInfo().SelectedLanguageEnumFilePath;
            if (File.Exists(selectionFile) && int.TryParse(File.ReadAllText(selectionFile).Trim(), out int language))
                return language;
            return 0;
        }

        public static void WriteOutLanguageSelection(int language)
        {
            string selectionFile = new GetDriveInfo().SelectedLanguageEnumFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(selectionFile));
            File.WriteAllText(selectionFile, language.ToString(CultureInfo.InvariantCulture));
        }
        #endregion Methods
    }
}
