/*
 * Declares a one-step logger setup from an assembly, the USB manager and the app.
 */
using PMM2.WPF.Classes.Helpers;
using System.Reflection;

namespace PMM2.WPF.Logging
{
    public interface ILogger
    {
        void Initialize(Assembly assembly, USB_Manager uSB_Manager, App app);
    }
}
