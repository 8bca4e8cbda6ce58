// Example of the driver library: finds an instrument on 127.0.0.1, connects, reads its QC
// information, then one reading and the harmonics FFT.GetFFT computes from its waveforms, and
// prints them. Start the stand-in (stubs/PmmSimulator) first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using PmmDriver;

namespace DriverExample
{
    static class Program
    {
        /// <summary>
        /// Returns 0 when every step succeeds, and 1 when no instrument is found, the connection
        /// fails or no measurement packet arrives; with a file argument the result is that of
        /// Firmware.Update instead.
        /// </summary>
        static int Main(string[] args)
        {
            List<DeviceInfo> found = new List<DeviceInfo>();
            ManualResetEvent completed = new ManualResetEvent(false);
            UdpDeviceDetecter detecter = new UdpDeviceDetecter(1500, false, g.m_BroadcastTxPort, g.m_BroadcastRxPort, "");
            // The handler replaces the empty list with the detector's result before releasing the
            // wait, so found is only read once detection has completed.
            detecter.DeviceDetectionCompleted += (sender, devices) => { found = devices; completed.Set(); };
            // As the connection screen's Simulator button sets it: the stand-in answers on 127.0.0.1 only.
            g.m_BroadcastAddress = IPAddress.Loopback;
            // The loopback address has to be set before this call, since SafeDetectDevices sends
            // its query to g.m_BroadcastAddress.
            detecter.SafeDetectDevices();
            // No timeout here: the program relies on DeviceDetectionCompleted being raised even
            // when nothing answers.
            completed.WaitOne();
            if (found.Count == 0)
            {
                Console.WriteLine("No instrument found on 127.0.0.1.");
                return 1;
            }

            // Only the first answering instrument is used.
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

            // 1024 samples at 7.2 kHz, timer 1 running from now on.
            pmm.m_Cfg.m_TimerCfg[0].m_bEnabled = true;
            pmm.SendConfig();
            pmm.ResetTimers();
            pmm.SetSampleRate(1024, 4);
            int packets = 0;
            ManualResetEvent updated = new ManualResetEvent(false);
            // The event is set on the second DataUpdated only; the first packet is not waited for.
            pmm.DataUpdated += (sender, e) => { if (++packets == 2) updated.Set(); };
            pmm.StartReader();
            // The reader is stopped and the connection closed whether or not a packet came; the
            // values printed below are those Pmm kept from its last update.
            bool received = updated.WaitOne(10000);
            pmm.StopReader();
            pmm.Close();
            if (!received)
            {
                Console.WriteLine("No measurement packet received.");
                return 1;
            }

            Console.WriteLine();
            Console.WriteLine("Reading #" + pmm.m_UpdateCount + (pmm.m_Cfg.m_bIsTriggered ? " (triggered)" : ""));
            Console.WriteLine("Chan     RMS      Phase   Freq    DC       Min      Max");
            string[] names = { "V1", "V2", "V3", "V4", "I1", "I2", "I3", "I4", "V12", "V23", "V31" };
            Vector[] vectors = pmm.m_VVectors.Concat(pmm.m_IVectors).Concat(pmm.m_LLVectors).ToArray();
            for (int i = 0; i < vectors.Length; i++)
            {
                Vector v = vectors[i];
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,-5}{1,9:F3}{2,9:F2}{3,7:F2}{4,9:F3}{5,9:F3}{6,9:F3}", names[i], v.m_Amp, v.m_Phase, v.m_Freq, v.m_Dc, v.m_Min, v.m_Max));
            }
            for (int i = 0; i < 4; i++)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Power {0}: {1:F2} W, {2:F2} var, {3:F2} VA, PF {4:F4}", i + 1, pmm.m_Watts[i], pmm.m_Vars[i], pmm.m_VAs[i], pmm.m_Pf[i]));
            }
            Console.WriteLine("Binary inputs: " + string.Join(", ", pmm.m_bBiState) + "; timer 1: " + pmm.m_TimerSecs[0].ToString("F3", CultureInfo.InvariantCulture) + " s");
            Console.WriteLine("Battery: AC " + pmm.m_Battery.m_bAcOn + ", " + pmm.m_Battery.m_PowRem + " %, " + pmm.m_Battery.m_BatTemp + " C");
            Console.WriteLine("Waveforms: " + pmm.m_WaveformData.m_V[0].Count + " samples at decimation " + pmm.m_WaveformDecimation);

            // Harmonics as the application gets them, from Pmm's waveforms.
            double frequency = pmm.CalculateDetectedFrequency();
            Console.WriteLine("Harmonics (RMS) at " + frequency.ToString(CultureInfo.InvariantCulture) + " Hz:");
            // Channel 0 of each kind, i.e. V1 and I1.
            foreach (IORV iorv in new[] { IORV.V, IORV.I })
            {
                HarmonicsData harmonics = new HarmonicsData { m_IorV = iorv, m_ChanNdx = 0, Frequency = frequency };
                FFT.GetFFT(ref pmm.m_WaveformData, ref harmonics, pmm.m_WaveformSamples, pmm.m_WaveformDecimation);
                Dictionary<double, double> results = iorv == IORV.V ? harmonics.m_V_FFT_Results[0] : harmonics.m_I_FFT_Results[0];
                // Keys are frequencies in ascending order; Skip(1) drops the lowest and Take(7)
                // keeps the next seven, each labelled by its rounded ratio to the detected
                // frequency, e.g. 150 / 50 gives H3.
                Console.WriteLine("  " + (iorv == IORV.V ? "V" : "I") + "1: " + string.Join("  ", results.Keys.OrderBy(k => k).Skip(1).Take(7).Select(k => "H" + (int)Math.Round(k / frequency) + " " + results[k].ToString("F2", CultureInfo.InvariantCulture))));
            }
            // With a firmware file path as first argument, the found instrument is then updated.
            if (args.Length > 0) return Firmware.Update(device, args[0]);
            return 0;
        }
    }
}
