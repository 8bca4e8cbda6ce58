using System.Threading.Tasks;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.MeterDataModel;

namespace PMM2.WPF.Classes.Helpers
{
    /// <summary>
    /// Defines the contract whereby the content of a page can be updated from an external location
    /// </summary>
    public interface IUpdatableContentView
    {
        /// <summary>
        /// Triggers a refresh of any configurable style that is in use
        /// </summary>
        /// <param name="configSettings">Configuration to use for the updated style</param>
        void UpdateConfigurableStyles(MeterConfigSettings configSettings);

        /// <summary>
        /// Triggers an update of control content
        /// </summary>
        /// <param name="data">Meter data to use for the update</param>
        /// <returns>True if updated, false if nothing was changed</returns>
        Task<bool> UpdateData(MeterData data);
    }
}
