/*
 * Stores one analogue channel's number plus separate voltage and current trace colours, each
 * setter raising a change notice for bound views.
 */
using System.Drawing;
using PelneRix;
using PMM2.WPF.Classes.Helpers;

namespace PMM2.WPF.Collections
{
  public class ChannelItem : NotifyPropertyChangedBase
  {
    public int ChannelNum {get;set;}

    private AutoColor _VoltageTraceColor;
    public AutoColor VoltageTraceColor { get { return _VoltageTraceColor; } set { _VoltageTraceColor = value; NotifyPropertyChanged("VoltageTraceColor"); } }

    private AutoColor _CurrentTraceColor;
    public AutoColor CurrentTraceColor { get { return _CurrentTraceColor; } set { _CurrentTraceColor = value; NotifyPropertyChanged("CurrentTraceColor"); } }

    public ChannelItem()
    {
      // ChartOptions replaces these defaults for its first four channels, because object
      // initializers run after this constructor; only channels it adds beyond four keep red and
      // yellow.
      VoltageTraceColor = new AutoColor(Color.Red);
      CurrentTraceColor = new AutoColor(Color.Yellow);
    }
  }
}
