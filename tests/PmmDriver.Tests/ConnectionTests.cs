/*
 * Each test starts a PmmSimulator, finds or connects to it over loopback, and stops it in a
 * finally block so its ports are released even when an assertion fails. Discovery sends through
 * UdpDeviceDetecter, whose completion event hands over the device list on another thread. The test
 * waits on an event for that list. A Pmm opened on the simulator's TCP port then lets
 * DeviceInfo.GetQCInfo fill in the device's fields. The last two tests cover a detecter that
 * cannot bind its port and an Open with nothing listening.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Simulator;
using Xunit;

namespace PmmDriver.Tests
{
    /// <summary>
    /// Discovery and the command connection against the instrument stand-in on 127.0.0.1, each
    /// test on free ports of its own.
    /// </summary>
    public class ConnectionTests
    {
        [Fact]
        public void DetecterFindsSimulatorAndPmmReadsItsQcInfo()
        {
            // With zero ports the simulator binds free ones, which it reports through UdpPort and
            // TcpPort.
            PmmSimulator simulator = new PmmSimulator(0, 0);
            simulator.Start();
            try
            {
                List<DeviceInfo> found = null;
                // The detection event is raised off the test thread, so the test waits on this
                // event, for up to 10 s, before it reads found.
                ManualResetEvent completed = new ManualResetEvent(false);
                // The third argument is the local port to bind (zero picks a free one; see the
                // bind-failure test), and the fourth is the simulator's discovery port.
                UdpDeviceDetecter detecter = new UdpDeviceDetecter(1500, false, 0, simulator.UdpPort, "");
                detecter.DeviceDetectionCompleted += (sender, devices) => { found = devices; completed.Set(); };
                // The setting of the connection screen's Simulator button.
                g.m_BroadcastAddress = IPAddress.Loopback;
                Assert.True(detecter.DetectDevices());
                Assert.True(completed.WaitOne(10000));

                // Assert.Single checks that exactly one device answered and returns it.
                DeviceInfo device = Assert.Single(found);
                Assert.True(device.IsValid);
                Assert.True(device.IsSimulator);
                Assert.Equal("127.0.0.1", device.IPaddress);

                Pmm pmm = new Pmm();
                pmm.m_DeviceInfo = device;
                Assert.True(pmm.Open(simulator.TcpPort));
                // GetQCInfo queries over the open connection, so it runs between Open and Close.
                device.GetQCInfo(pmm);
                pmm.Close();

                // A simulator keeps the serial and firmware of its discovery record.
                Assert.Equal("Simulator", device.SN);
                Assert.Equal("2.1.0", device.FirmwareVer);
                Assert.Equal("1.4", device.BootloaderVer);
                Assert.Equal("PMM2", device.Model);
                Assert.Equal("3", device.CpldVer);
                Assert.Equal("2026/01/15", device.CalDate);
            }
            finally
            {
                simulator.Stop();
            }
        }

        [Fact]
        public void QcInfoReplacesSerialOfRealUnitAndMarksErrorsWhenNotConnected()
        {
            PmmSimulator simulator = new PmmSimulator(0, 0);
            simulator.Start();
            try
            {
                // A discovery record with a serial of its own, unlike the previous test's
                // "Simulator" one: after the QC query it carries the serial the simulator reports.
                DeviceInfo device = new DeviceInfo("127.0.0.1 - PMM - 777 - OLD - 1.0 - 0.9");
                Pmm pmm = new Pmm();
                pmm.m_DeviceInfo = device;
                Assert.True(pmm.Open(simulator.TcpPort));
                device.GetQCInfo(pmm);
                pmm.Close();
                Assert.Equal("SIM0001", device.SN);
                Assert.Equal("2.1.0", device.FirmwareVer);

                // A Pmm that was never opened: GetQCInfo returns without throwing, keeps the
                // record's serial and writes "ERROR" into the fields it could not read.
                DeviceInfo unreached = new DeviceInfo("127.0.0.1 - PMM - 777 - OLD - 1.0 - 0.9");
                unreached.GetQCInfo(new Pmm());
                Assert.Equal("777", unreached.SN);
                Assert.Equal("ERROR", unreached.CpldVer);
                Assert.Equal("ERROR", unreached.CalDate);
            }
            finally
            {
                simulator.Stop();
            }
        }

        [Fact]
        public void SearchThatCannotBindItsPortIsNoLongerRunning()
        {
            // Held exclusively, as Mono's UdpClient otherwise shares its port.
            using (UdpClient portInUse = new UdpClient { ExclusiveAddressUse = true })
            {
                // Binding port zero takes a free port, whose number is then handed to the detecter
                // as the port it must bind.
                portInUse.Client.Bind(new IPEndPoint(IPAddress.Any, 0));
                UdpDeviceDetecter detecter = new UdpDeviceDetecter(1500, false, ((IPEndPoint)portInUse.Client.LocalEndPoint).Port, 8001, "");
                detecter.DetectDevices(IPAddress.Loopback);
                // The failed bind shows only as the search not running; DetectDevices does not
                // throw.
                Assert.False(detecter.IsDetectDevicesRunning);
            }
        }

        [Fact]
        public void OpenFailsWhenNothingListens()
        {
            // Starting and stopping the simulator yields a port that had a listener a moment ago
            // and has none now.
            PmmSimulator simulator = new PmmSimulator(0, 0);
            simulator.Start();
            int port = simulator.TcpPort;
            simulator.Stop();

            Pmm pmm = new Pmm();
            pmm.m_DeviceInfo = new DeviceInfo("127.0.0.1 - PMM - Simulator - 2.1.0");
            // Open reports the refused connection as false rather than an exception.
            Assert.False(pmm.Open(port));
        }
    }
}
