/*
 * Stores one binary channel's number and trace colour, raising a change notice whenever the colour
 * is replaced; new items start teal.
 */
using System.Drawing;
using PMM2.WPF.Classes.Helpers;

namespace PMM2.WPF.Collections
{
    public class BinaryChannelItem : NotifyPropertyChangedBase
    {
        public int ChannelNum { get; set; }
        private AutoColor _TraceColor;
        public AutoColor TraceColor { get { return _TraceColor; } set { _TraceColor = value; NotifyPropertyChanged("TraceColor"); } }

        public BinaryChannelItem()
        {
            TraceColor = new AutoColor(Color.Teal);
        }
    }

}
