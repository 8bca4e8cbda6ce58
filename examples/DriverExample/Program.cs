// Example of the driver library: finds an instrument on 127.0.0.1, connects, reads its QC
// information and prints it. Start the stand-in (stubs/PmmSimulator) first.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using PmmDriver;

namespace DriverExample
{
    static class Program
    {
        static int Main(string[] args)
        {
            List<DeviceInfo> found = new List<DeviceInfo>();
            ManualResetEvent completed = new ManualResetEvent(false);
            UdpDeviceDetecter detecter = new UdpDeviceDetecter(1500, false, g.m_BroadcastTxPort, g.m_BroadcastRxPort, "");
            detecter.DeviceDetectionCompleted += (sender, devices) => { found = devices; completed.Set(); };
            detecter.DetectDevices(IPAddress.Loopback);
            completed.WaitOne();
            if (found.Count == 0)
            {
                Console.WriteLine("No instrument found on 127.0.0.1.");
                return 1;
            }

            DeviceInfo device = found[0];
            Console.WriteLine("Found: " + device.StatusData);
            Pmm pmm = new Pmm();
            pmm.m_DeviceInfo = device;
            if (!pmm.Open(8002))
            {
                Console.WriteLine("Could not connect to " + device.IPaddress + ".");
                return 1;
            }
            device.GetQCInfo(pmm);
            pmm.Close();

            Console.WriteLine("IP address:  " + device.IPaddress);
            Console.WriteLine("Type:        " + device.DeviceType + (device.IsSimulator ? " (simulator)" : ""));
            Console.WriteLine("Serial:      " + device.SN);
            Console.WriteLine("Model:       " + device.Model);
            Console.WriteLine("Firmware:    " + device.FirmwareVer);
            Console.WriteLine("Bootloader:  " + device.BootloaderVer);
            Console.WriteLine("CPLD:        " + device.CpldVer);
            Console.WriteLine("DSP board:   " + device.DspVer);
            Console.WriteLine("VPMM board:  " + device.VpmmVer);
            Console.WriteLine("IPMM board:  " + device.IpmmVer);
            Console.WriteLine("Cal date:    " + device.CalDate);
            return 0;
        }
    }
}
