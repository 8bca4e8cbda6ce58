/*
 * Holds one chart channel's voltage and current trace colours, built by ConfigProfile when it
 * copies chart options.
 */
using PMM2.WPF.Classes.Helpers;
using System.Linq.Expressions;

namespace PMM2.WPF.Classes.Profiles
{
    public class NewColorChannelItem
    {
        public AutoColor VoltageTraceColor { get; set; }
        public AutoColor CurrentTraceColor { get; set; }

        public NewColorChannelItem(AutoColor voltage, AutoColor current)
        {
            VoltageTraceColor = voltage;
            CurrentTraceColor = current;
        }
    }
}
