/*
 * Describes one selectable measurement range: its index in a range list, its label, a numeric
 * limit and the channels it applies to.
 */
namespace PMM2.WPF.Classes.Settings
{
    public class ChannelRangeSetting
    {
        public int RangeNdx { get; set; }
        public string RangeName { get; set; }
        public int RangeValue { get; set; }
        public ChannelConfigSettings.RangeOnChannel RangeOnChannel { get; set; }

        public ChannelRangeSetting(int ndx, string rangeName, int rangeValue, ChannelConfigSettings.RangeOnChannel rangeOnChannel)
        {
            RangeNdx = ndx;
            RangeName = rangeName;
            RangeValue = rangeValue;
            RangeOnChannel = rangeOnChannel;
        }
    }
}
