/*
 * Holds the chart selection window's click handlers. Two routed-event handlers forward to the
 * plain EventArgs handlers for the combined and polar charts, so both kinds of button share one
 * code path.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace PMM2.WPF.Views.Meter
{
  /// <summary>
  /// ChartSelectionPopup.xaml etkileşim mantığı
  /// </summary>
  public partial class ChartSelectionPopup : Window
  {
    /// <summary>
    /// The field is taken from Application.Current when the window is created. It is null if the
    /// running application is not of type App.
    /// </summary>
    private readonly App _App = Application.Current as App;

    public ChartSelectionPopup()
    {

    }


    protected void Window_Closing(object sender, CancelEventArgs e)
    {

    }
    
    /// <summary>
    /// Combined Voltage and Current Chart
    /// </summary>
    private void CombinedChart_Clicked(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Simple seperated charts
    /// </summary>
    private async void SplitCharts_Clicked(object sender, EventArgs e)
    {

    }

    private void PolarChart_Clicked(object sender, EventArgs e)
    {

    }

    private async void HarmonicsView_Clicked(object sender, EventArgs e)
    {

    }

    private void UpdateSelectedButton()
    {

    }

    private void CombinedChartWithBinary_Click(object sender, RoutedEventArgs e)
    {
      // Both sender and event args are passed as null, so the target handler must not read either.
      CombinedChart_Clicked(null,null);
    }

    private void PolarChartWithBinary_Click(object sender, RoutedEventArgs e)
    {
      // This relies on the same null sender and args as the combined chart forwarding above.
      PolarChart_Clicked(null,null);
    }
  }
}
