/*
 * Raises PropertyChanged, by default under the caller's member name. The event starts with an
 * empty delegate, so it is never null. An exception from a handler is logged and swallowed, and
 * the handlers after the one that threw are skipped.
 */
using PMM2.WPF.Logging;

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PMM2.WPF.Classes.Helpers
{
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        protected void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception e)
            {
                LogHelper.LogError("INotify Invoke Error.", e);
            }
        }
    }
}
