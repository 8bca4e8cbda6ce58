/*
 * Holds the application's current language as static state and maps each language to a culture
 * name, using the culture saved in Settings for that language or a built-in default.
 * InitializeLangueSettings reads the saved language and applies its culture in place.
 * UpdateLanguage asks for confirmation, stores the culture for that one language, saves settings,
 * records the language number and then either restarts the process or applies the culture to the
 * current thread and resource classes.
 */
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Properties;
using PMM2.WPF.Views.Popups;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using CultureResources = PMM2.WPF.Properties.Resources;

namespace PMM2.WPF.Views.LangueSettings
{
    public class LangueSettings
    {
        /// <summary>
        /// Changed only by InitializeLangueSettings and by a confirmed UpdateLanguage.
        /// </summary>
        public static LanguageEnum SelectedLanguage { get; private set; }

        public static string SelectedLanguageDiscription
        {
            get
            {
                return Classes.Helpers.EnumHelper.GetDescription(SelectedLanguage);
            }
        }

        public static void InitializeLangueSettings()
        {
            // The stored int is cast back to the enum, so it must match the ordinal written by
            // WriteOutLanguageSelection in UpdateLanguage.
            SelectedLanguage = (LanguageEnum)ReturningLanguageResx.GetSelectedLanguage();
            RefreshCulture(SelectedLanguage, false);
        }

        public static void UpdateLanguage(LanguageEnum language, string selectedCulture, bool restart, Window mainWindow = null)
        {
            YesNoDlg ynd = new YesNoDlg(mainWindow, AppResources.LangueSettings_ApplicationMustReset,
                AppResources.LangueSettings_OK, AppResources.LangueSettings_Cancel, false);

            ynd.ShowDialog();

            // If the dialog is not confirmed, no setting, language or culture changes.
            if (ynd.IsYes)
            {
                // Only the culture entry of the chosen language is overwritten; the other
                // languages keep their saved cultures.
                switch (language)
                {
                    case LanguageEnum.English:
                        Settings.Default.EnglishCulture = selectedCulture;
                        break;
                    case LanguageEnum.Spanish:
                        Settings.Default.esCulture = selectedCulture;
                        break;
                    case LanguageEnum.French:
                        Settings.Default.frCuture = selectedCulture;
                        break;
                    case LanguageEnum.German:
                        Settings.Default.deCulture = selectedCulture;
                        break;
                    case LanguageEnum.Chinese:
                        Settings.Default.zhCulture = selectedCulture;
                        break;
                    default:
                        break;
                }
                SelectedLanguage = language;
                Settings.Default.Save();
                Settings.Default.Reload();
                ReturningLanguageResx.WriteOutLanguageSelection((int)SelectedLanguage);
                RefreshCulture(SelectedLanguage, restart, mainWindow);
            }
        }

        public static void RefreshCulture(LanguageEnum language, bool restart, Window mainWindow = null)
        {
            string culture = GetCulture(language);
            // A restart needs both the flag and a window; restart with a null window falls through
            // and applies the culture in place.
            if (restart && mainWindow != null)
            {
                // Launches PMM2.WPF.exe from the executing assembly's folder, passing "/embedded"
                // when ThisIsDallenoHardware is set, then closes the main window.
                Process thisProcess = new Process()
                {
                    StartInfo = { FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "PMM2.WPF.exe"), Arguments = (Application.Current as PMM2.WPF.App).ThisIsDallenoHardware ? "/embedded" : ""
                }
                };
                thisProcess.Start();
                mainWindow.Close();
            }
            else
            {
                CultureInfo selectedCulture = new CultureInfo(culture);
                // The UI culture drives resource lookup and the culture drives number and date
                // formatting; both are set on the calling thread only.
                Thread.CurrentThread.CurrentUICulture = selectedCulture;
                Thread.CurrentThread.CurrentCulture = selectedCulture;

                // Setting Culture on the resource classes makes their lookups use this culture
                // regardless of which thread reads them.
                CultureResources.Culture = selectedCulture;
                AppResources.Culture = selectedCulture;
            }
        }

        public static string GetCulture(LanguageEnum language)
        {
            string culture;

            // An empty or whitespace setting falls back to a fixed default; for example, Spanish
            // with no saved esCulture gives "es-MX". Any unlisted value is treated as English.
            switch (language)
            {
                case LanguageEnum.English:
                    culture = string.IsNullOrWhiteSpace(Settings.Default.EnglishCulture) ? "en-US" : Settings.Default.EnglishCulture;
                    break;
                case LanguageEnum.Spanish:
                    culture = string.IsNullOrWhiteSpace(Settings.Default.esCulture) ? "es-MX" : Settings.Default.esCulture;
                    break;
                case LanguageEnum.French:
                    culture = string.IsNullOrWhiteSpace(Settings.Default.frCuture) ? "fr-CA" : Settings.Default.frCuture;
                    break;
                case LanguageEnum.German:
                    culture = string.IsNullOrWhiteSpace(Settings.Default.deCulture) ? "de-DE" : Settings.Default.deCulture;
                    break;
                case LanguageEnum.Chinese:
                    culture = string.IsNullOrWhiteSpace(Settings.Default.zhCulture) ? "zh-CN" : Settings.Default.zhCulture;
                    break;
                default:
                    culture = string.IsNullOrWhiteSpace(Settings.Default.EnglishCulture) ? "en-US" : Settings.Default.EnglishCulture;
                    break;
            }

            return culture;
        }

        /// <summary>
        /// Values are the ordinals 0 to 4 that are saved as ints and cast back at startup, so
        /// reordering members changes the meaning of saved selections.
        /// </summary>
        public enum LanguageEnum
        {
            [Description("English")]
            English,
            [Description("español")]
            Spanish,
            [Description("francés")]
            French,
            [Description("Deutsch")]
            German,
            [Description("中文")]
            Chinese
        }
    }
}
