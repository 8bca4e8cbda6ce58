using System;
using System.IO;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Properties;
using PMM2.WPF.Views.LangueSettings;
using Xunit;
using LanguageEnum = PMM2.WPF.Views.LangueSettings.LangueSettings.LanguageEnum;

// The language files are found through the data folder, which is relative to the working folder
// when no install exists (as here); the tests change that folder, so none may run beside them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PMM2.WPF.Tests
{
    /// <summary>
    /// The start's first step: the saved language, its culture and its translation file.
    /// (LangueSettings.InitializeLangueSettings itself can't run here: RefreshCulture takes a WPF
    /// Window, which Mono cannot load.)
    /// </summary>
    public class LangueSettingsTests : IDisposable
    {
        private readonly string m_OldDirectory = Environment.CurrentDirectory;
        private readonly string m_Directory = Path.Combine(Path.GetTempPath(), "LangueSettingsTests-" + Guid.NewGuid().ToString("N"));

        public LangueSettingsTests()
        {
            Directory.CreateDirectory(m_Directory);
            Environment.CurrentDirectory = m_Directory;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = m_OldDirectory;
            Directory.Delete(m_Directory, true);
            Settings.Default.Reload();
        }

        [Fact]
        public void SavedCultureWinsAndAnUnknownLanguageGetsEnglish()
        {
            Settings.Default.frCuture = "fr-FR";
            Settings.Default.EnglishCulture = "";

            Assert.Equal("fr-FR", LangueSettings.GetCulture(LanguageEnum.French));
            Assert.Equal("en-US", LangueSettings.GetCulture((LanguageEnum)7));
        }

        [Fact]
        public void SavedSettingsAreReadBackFromTheConfigFolder()
        {
            Settings.Default.deCulture = "de-AT";
            Settings.Default.Save();

            Assert.True(File.Exists(Path.Combine(new PMM2Common.GetDriveInfo().ConfigFolder, "Pmm2Settings.config")));
            Assert.Equal("de-AT", new Settings().deCulture);
        }

        [Fact]
        public void WithoutSavedFilesEnglishAndTheOwnStringsAreUsed()
        {
            Assert.Equal((int)LanguageEnum.English, ReturningLanguageResx.GetSelectedLanguage());
            Assert.False(new ReturningLanguageResx().LanguageFileExist);
        }

        [Fact]
        public void TranslationFileGivesItsStringsAndTheOwnOnesFillTheGaps()
        {
            ReturningLanguageResx.WriteOutLanguageSelection((int)LanguageEnum.French);
            string translations = new PMM2Common.GetDriveInfo().TranslationFolderPath;
            Directory.CreateDirectory(translations);
            File.WriteAllText(Path.Combine(translations, "AppResources.fr.resx"),
                "<root><data name=\"Standard_Yes\" xml:space=\"preserve\"><value>Oui</value></data></root>");

            var resources = new ReturningLanguageResx();

            Assert.True(resources.LanguageFileExist);
            Assert.Equal("Oui", resources.GetString("Standard_Yes"));
            Assert.Equal("No", resources.GetString("Standard_No"));
        }
    }
}
