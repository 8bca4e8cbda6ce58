/*
 * Declares an empty class with only a parameterless constructor.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Settings;

namespace PMM2.WPF.ViewModels
{
    public class SharedViewEvents
    {
        public SharedViewEvents()
        {
        }
    }
}
