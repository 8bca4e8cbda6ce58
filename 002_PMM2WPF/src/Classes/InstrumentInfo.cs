/*
 * Holds an instrument's address, name, serial number and firmware version; FirmwareVersion starts
 * as "1.0.0".
 */
namespace PMM2.WPF.Classes
{
    public class InstrumentInfo
    {
        public string IP { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }

        public InstrumentInfo()
        {
            this.FirmwareVersion = "1.0.0";
        }


    }
}
