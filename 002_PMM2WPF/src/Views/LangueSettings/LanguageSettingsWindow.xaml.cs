/*
 * Lets the user pick one of five languages and a specific culture for it, previews number and date
 * formatting in that culture, and on OK passes the choice to LangueSettings.UpdateLanguage. The
 * combo box lists every named culture as "name, separator, display name", sorted, and the culture
 * name is split back out of the selected string. A language button sets ProposedLanguage, looks up
 * that language's stored culture, selects it in the combo box and highlights the button. A
 * selection change sets PorposedCulture and refreshes the preview.
 */
using PMM2.WPF.Views.Help;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Pipes;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace PMM2.WPF.Views.LangueSettings
{
    /// <summary>
    /// Interaction logic for LanguageSettingsWindow.xaml
    /// </summary>
    public partial class LanguageSettingsWindow : Window
    {
        List<String> ComboBoxDisplayList;
        CultureInfo[] CulturesArray;
        /// <summary>
        /// Used as the fallback selection when a culture is not found in the list; it stays 0 if no
        /// entry starts with "en-US".
        /// </summary>
        int Default_IndexOfUsEnglish;
        /// <summary>
        /// ASCII unit separator. It does not occur in culture names, so splitting a display string
        /// on it returns the culture name as the first part.
        /// </summary>
        char UnitSeperator = (char)31;

        private LangueSettings.LanguageEnum ProposedLanguage;
        private string PorposedCulture;

        private App _App;

        public LanguageSettingsWindow(LangueSettings.LanguageEnum selectedLanguage)
        {
            ProposedLanguage = selectedLanguage;
            _App = (Application.Current as App);
            Owner = _App.MainWindow;
            InitializeComponent();
            // Must run before SetComboBoxSelection, which indexes ComboBoxDisplayList and relies
            // on Default_IndexOfUsEnglish.
            InitiateComboBox();
            PorposedCulture = LangueSettings.GetCulture(ProposedLanguage);
            SetComboBoxSelection(PorposedCulture);
            SetButtonBackgrounds();
        }
        #region ComboBox Stuff
        private void InitiateComboBox()
        {
            ComboBoxDisplayList = new List<string>();
            CulturesArray = CultureInfo.GetCultures(CultureTypes.AllCultures);

            foreach (CultureInfo c in CulturesArray)
            {
                // The invariant culture has an empty Name and is left out.
                if (!string.IsNullOrEmpty(c.Name))
                {
                    ComboBoxDisplayList.Add($"{c.Name}{UnitSeperator}   {c.DisplayName}");
                }
            }
            // The sort runs on the whole string, so entries are ordered by culture name first, for
            // example "es" comes before "es-MX".
            ComboBoxDisplayList.Sort();

            CultureSelectionBox.ItemsSource = ComboBoxDisplayList;
            for (int i = 0; i < ComboBoxDisplayList.Count; i++)
            {
                if (ComboBoxDisplayList[i].StartsWith("en-US"))
                {
                    Default_IndexOfUsEnglish = i;
                    break;
                }
            }
        }

        private void SetComboBoxSelection(string selectedCulture)
        {
            int index = Default_IndexOfUsEnglish;
            for (int i = 0; i < ComboBoxDisplayList.Count; i++)
            {
                // Prefix match: "es-MX" picks the "es-MX" entry. A name with no entry falls back
                // to the en-US index.
                if (ComboBoxDisplayList[i].StartsWith(selectedCulture))
                {
                    index = i;
                    break;
                }
            }
            // Changing SelectedItem raises SelectionChanged, which re-derives PorposedCulture from
            // this entry and redraws the preview.
            CultureSelectionBox.SelectedItem = ComboBoxDisplayList[index];
        }
        #endregion
        /// <summary>
        /// Formats a list of different CST stuff for displaying the langue demo
        /// </summary>
        /// <param name="cultureName"></param>
        private void SetPageCulture(string cultureName)
        {
            // The name comes from the culture list, so construction finds a known culture.
            CultureInfo cultureInfo = new CultureInfo(cultureName);
            List<String> tempDemoList = new List<string>();
            // The positive and negative copies show group, decimal and negative-sign formatting.
            // With "N2", en-US gives "200,000.99" and "-200,000.99", while de-DE gives
            // "200.000,99". "G" shows the current date with short date and long time.
            double numberToFormat = 200000.99;
            double number2ToFormat = numberToFormat * -1;
            tempDemoList.Add(numberToFormat.ToString("N2", cultureInfo));
            tempDemoList.Add(number2ToFormat.ToString("N2", cultureInfo));
            tempDemoList.Add(DateTime.Now.ToString("G", cultureInfo));
            DemoListview.ItemsSource = tempDemoList;
        }

        #region Change List of language Buttons
        private void SetButtonBackgrounds()
        {
            // All five buttons are reset first so that only the current language stays
            // highlighted; an unlisted value highlights none.
            en.Background = Brushes.LightGray;
            es.Background = Brushes.LightGray;
            fr.Background = Brushes.LightGray;
            de.Background = Brushes.LightGray;
            zh.Background = Brushes.LightGray;

            switch (ProposedLanguage)
            {
                case LangueSettings.LanguageEnum.English:
                    en.Background = Brushes.Yellow;
                    break;
                case LangueSettings.LanguageEnum.Spanish:
                    es.Background = Brushes.Yellow;
                    break;
                case LangueSettings.LanguageEnum.French:
                    fr.Background = Brushes.Yellow;
                    break;
                case LangueSettings.LanguageEnum.German:
                    de.Background = Brushes.Yellow;
                    break;
                case LangueSettings.LanguageEnum.Chinese:
                    zh.Background = Brushes.Yellow;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// All five language handlers follow the same steps: set the language, fetch its saved or
        /// default culture, select that culture (which updates the preview) and re-highlight the
        /// buttons.
        /// </summary>
        private void en_Click(object sender, RoutedEventArgs e)
        {
            ProposedLanguage = LangueSettings.LanguageEnum.English;
            PorposedCulture = LangueSettings.GetCulture(ProposedLanguage);
            SetComboBoxSelection(PorposedCulture);
            SetButtonBackgrounds();
        }

        private void es_Click(object sender, RoutedEventArgs e)
        {
            ProposedLanguage = LangueSettings.LanguageEnum.Spanish;
            PorposedCulture = LangueSettings.GetCulture(ProposedLanguage);
            SetComboBoxSelection(PorposedCulture);
            SetButtonBackgrounds();
        }

        private void fr_Click(object sender, RoutedEventArgs e)
        {
            ProposedLanguage = LangueSettings.LanguageEnum.French;
            PorposedCulture = LangueSettings.GetCulture(ProposedLanguage);
            SetComboBoxSelection(PorposedCulture);
            SetButtonBackgrounds();
        }

        private void de_Click(object sender, RoutedEventArgs e)
        {
            ProposedLanguage = LangueSettings.LanguageEnum.German;
            PorposedCulture = LangueSettings.GetCulture(ProposedLanguage);
            SetComboBoxSelection(PorposedCulture);
            SetButtonBackgrounds();
        }

        private void zh_Click(object sender, RoutedEventArgs e)
        {
            ProposedLanguage = LangueSettings.LanguageEnum.Chinese;
            PorposedCulture = LangueSettings.GetCulture(ProposedLanguage);
            SetComboBoxSelection(PorposedCulture);
            SetButtonBackgrounds();
        }

        #endregion

        private void CultureSelectionBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Takes the text before the separator, the culture name, and keeps it as the culture
            // that OK will save.
            PorposedCulture = (CultureSelectionBox.SelectedItem.ToString().Split(UnitSeperator))[0];
            SetPageCulture(PorposedCulture);
        }


        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // English and Spanish are always applied. The other languages are applied only when
            // IsJohn is true and are otherwise refused with a message, with nothing saved.
            if (_App.CommonCollections.IsJohn ||
                ProposedLanguage.Equals(LangueSettings.LanguageEnum.Spanish) ||
                ProposedLanguage.Equals(LangueSettings.LanguageEnum.English))
            {
                // Passes restart true with the main window, so a confirmed change starts a new
                // process and closes the main window.
                LangueSettings.UpdateLanguage(ProposedLanguage, PorposedCulture, true, _App.MainWindow);
            }
            else
            {
                MessageBox.Show("Sorry, this is still in Beta testing");
            }
        }
    }
}
