/*
 * Holds the chart's colour settings and per-channel trace colours, sending a change notice
 * whenever a colour or either channel list changes. The constructor seeds four analogue channels
 * and two binary channels, hooks the list events, and then grows or shrinks the analogue list to
 * the requested count. The general colours are assigned last. NotifyChanged lets callers ask every
 * binding to refresh at once.
 */
using System.Drawing;
using PelneRix;
using PMM2.WPF.Classes.Helpers;
using SkiaSharp;

namespace PMM2.WPF.Collections
{
  public class ChartOptions : NotifyPropertyChangedBase
  {
    private AutoColor _BackgroundColor;
    public AutoColor BackgroundColor { get { return _BackgroundColor; } set { _BackgroundColor = value; NotifyPropertyChanged("BackgroundColor"); } }

    private AutoColor _LabelColor;
    public AutoColor LabelColor { get { return _LabelColor; } set { _LabelColor = value; NotifyPropertyChanged("LabelColor"); } }

    private AutoColor _GridColor;
    public AutoColor GridColor { get { return _GridColor; } set { _GridColor = value; NotifyPropertyChanged("GridColor"); } }

    private AutoColor _AxisColor;
    public AutoColor AxisColor { get { return _AxisColor; } set { _AxisColor = value; NotifyPropertyChanged("AxisColor"); } }

    private AutoColor _MovingTraceColor;
    public AutoColor MovingTraceColor { get { return _MovingTraceColor; } set { _MovingTraceColor = value; NotifyPropertyChanged("MovingTraceColor"); } }

    private AutoColor _CharacteristicColor;
    public AutoColor CharacteristicColor { get { return _CharacteristicColor; } set { _CharacteristicColor = value; NotifyPropertyChanged("CharacteristicColor"); } }

    private AutoColor _MinMaxColor;
    public AutoColor MinMaxColor { get { return _MinMaxColor; } set { _MinMaxColor = value; NotifyPropertyChanged("MinMaxColor"); } }

    /// <summary>
    /// This is a public field, so assigning a new collection sends no notice; only changes inside
    /// the current collection are forwarded, through the handler added in the constructor.
    /// </summary>
    public NotifyCollection<ChannelItem> ChannelItems;
    public bool ContinuePlotting { get; set; }

    public NotifyCollection<BinaryChannelItem> BinaryChannelItems;

        /// <summary>
        /// The analogue list is resized to numChannels, while the binary list always starts with
        /// exactly two items whatever this value is.
        /// </summary>
        public ChartOptions(int numChannels = 4)
    {
      ContinuePlotting = false;

      ChannelItems = new NotifyCollection<ChannelItem>()
      {
        new ChannelItem(){ChannelNum = 1, VoltageTraceColor = new AutoColor(Color.Tomato), CurrentTraceColor = new AutoColor(Color.Red)},
        new ChannelItem(){ChannelNum = 2, VoltageTraceColor = new AutoColor(Color.Yellow), CurrentTraceColor = new AutoColor(Color.Gold)},
        new ChannelItem(){ChannelNum = 3, VoltageTraceColor = new AutoColor(Color.LightSkyBlue), CurrentTraceColor = new AutoColor(Color.Blue)},
        new ChannelItem(){ChannelNum = 4, VoltageTraceColor = new AutoColor(Color.LightGray), CurrentTraceColor = new AutoColor(Color.WhiteSmoke)},
      };
      // This handler is attached before the resize loops below, so each add or remove they perform
      // already raises a "ChannelItems" notice.
      ChannelItems.CollectionChanged += (sender, e) => { NotifyPropertyChanged("ChannelItems"); };

      this.BinaryChannelItems = new NotifyCollection<BinaryChannelItem>()
      {
        new BinaryChannelItem(){ChannelNum = 1, TraceColor = new AutoColor(Color.Teal)},
        new BinaryChannelItem(){ChannelNum = 2, TraceColor = new AutoColor(Color.Teal)},
      };

      this.BinaryChannelItems.CollectionChanged += (sender, e) => { NotifyPropertyChanged("BinaryChannelItems"); };

      // Pads the list up to numChannels; for example, 6 adds channels 5 and 6 with the ChannelItem
      // default colours, and 4 or fewer adds nothing.
      for (int i = this.ChannelItems.Count; i < numChannels; i++)
      {
        this.ChannelItems.Add(new ChannelItem() { ChannelNum = i+1 });
      }

      // Trims from the end; for example, 2 removes channels 4 and then 3. The Count > 0 check ends
      // the loop on an empty list when numChannels is zero or negative.
      while(this.ChannelItems.Count > numChannels && this.ChannelItems.Count > 0)
      {
        this.ChannelItems.RemoveAt(ChannelItems.Count-1);
      }
      BackgroundColor = new AutoColor(Color.Black);
      LabelColor = new AutoColor(Color.White);
      GridColor = new AutoColor(Color.CornflowerBlue);
      AxisColor = new AutoColor(Color.LightSkyBlue);
      MovingTraceColor = new AutoColor(Color.Red);
      CharacteristicColor = new AutoColor(Color.Yellow);
      MinMaxColor = new AutoColor(Color.Red);
    }

    /// <summary>
    /// Passes an empty property name, which under the WPF convention tells listeners that every
    /// property may have changed.
    /// </summary>
    public void NotifyChanged()
    {
      NotifyPropertyChanged(string.Empty);
    }
  }
}
