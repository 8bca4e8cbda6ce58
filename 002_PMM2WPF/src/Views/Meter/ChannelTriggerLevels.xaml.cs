/*
 * Shows a channel trigger levels window, owned by the main window and bound to the app's shared
 * channel configuration. The constructor first scans the voltage channels for an external CT
 * switch, highlighting those rows and setting a flag. It then builds the header labels, which read
 * that flag.
 */
using System.Windows;
using System.Windows.Media;

namespace PMM2.WPF.Views.Meter
{
  /// <summary>
  /// ChannelTriggerLevels.xaml etkileşim mantığı
  /// </summary>
  public partial class ChannelTriggerLevels : Window
  {
    private readonly App _App;

    public ChannelTriggerLevels()
    {
      _App = Application.Current as App;
      Owner = _App.MainWindow;
      InitializeComponent();
      GridRowHeadColor = new SolidColorBrush[5];
      // This must run before SetPhaseLabels, since it sets ThereisExVoltage, which that method
      // reads to choose the voltage header text.
      ChangeRowHeadColorInCaseOfExCT();
      SetPhaseLabels();
      DataContext = _App.CommonCollections.ConfigSettings.ChannelConfig;
    }

    private SolidColorBrush[] GridRowHeadColor { get; set; }

    /// <summary>
    /// This is true when at least one voltage channel has its external CT switch on. It is reset to
    /// false at the start of each scan.
    /// </summary>
    private bool ThereisExVoltage;

    private void SetPhaseLabels()
    {
      //phase labelleri için gerekli değer.
      var labels = _App.CommonCollections.ConfigSettings.PhaseLabelsByType[_App.CommonCollections.ConfigSettings.SelectedPhaseLabel];

      DebounceLabel.Content = LocalizationResources.AppResources.ChannelTriggerLevels_DebounceInMs;
      DebounceLabel2.Content = LocalizationResources.AppResources.ChannelTriggerLevels_DebounceInMs;
      CurrenLabel.Content = "I (A)";

      // With an external CT present, the header combines current and voltage. For example, the
      // letter "U" gives "I (A)/U", and a null letter gives "I (A)/".
      if (ThereisExVoltage)
        VoltageLabel.Content = string.Format("{0}/{1}", CurrenLabel.Content, _App.CommonCollections.ConfigSettings.VoltageCharLabelLetter);
      else
        VoltageLabel.Content = (_App.CommonCollections.ConfigSettings.VoltageCharLabelLetter ?? "");

      // Phases 1 to 3 take entries 0 to 2 of the selected label set, and channel 4 uses its own
      // label. Null entries show as empty text.
      V1Label.Content = (labels[0] ?? "");
      V2Label.Content = (labels[1] ?? "");
      V3Label.Content = (labels[2] ?? "");
      V4Label.Content = (_App.CommonCollections.ConfigSettings.Channel4Label ?? "");

      I1Label.Content = (labels[0] ?? "");
      I2Label.Content = (labels[1] ?? "");
      I3Label.Content = (labels[2] ?? "");
      I4Label.Content = (_App.CommonCollections.ConfigSettings.Channel4Label ?? "");
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }

    public void ChangeRowHeadColorInCaseOfExCT()
    {
      ThereisExVoltage = false;
      // Rows only ever turn yellow, and a row that is off keeps its XAML fill. Items past index 3
      // set the flag without colouring any row.
      for (int i = 0; i < _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems.Count; i++)
      {
        if (_App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[i].IsExtCTSwitchOn)
        {
          ThereisExVoltage = true;
          if (i == 0)
            VoltageBackground1.Fill = Brushes.Yellow;
          else if (i == 1)
            VoltageBackground2.Fill = Brushes.Yellow;
          else if (i == 2)
            VoltageBackground3.Fill = Brushes.Yellow;
          else if (i == 3) VoltageBackground4.Fill = Brushes.Yellow;
        }
      }
    }
  }
}
