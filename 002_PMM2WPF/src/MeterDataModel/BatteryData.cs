/*
 * Holds one battery reading; a new one is not charging and has zero charge and temperature.
 */
namespace PMM2.WPF.MeterDataModel
{
    public class BatteryData
    {
        public bool IsCharging;
        public double PercentCharged;
        public double TemperatureC;

        public BatteryData()
        {
            IsCharging = false;
            PercentCharged = 0.0;
            TemperatureC = 0.0;
        }
    }
}
