/*
 * Each test drives a complete firmware update through FirmwareLoader. Update points the shared
 * static g discovery settings at loopback and the simulator's UDP port. It then wires the loader's
 * events into a Run record and starts the loader on an in-memory image. It blocks until the loader
 * reports completion or asks for the connection screen. The simulator then shows what it received
 * and whether it left bootloader mode. The failure tests cover an erase error and a device record
 * the loader refuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Simulator;
using Xunit;

namespace PmmDriver.Tests
{
    /// <summary>
    /// Firmware update through FirmwareLoader against the instrument stand-in on 127.0.0.1.
    /// BlackfinDownloaderLite's RTS port 8000 and command port 8002 are fixed, so these tests take
    /// them (one class, run in turn); discovery runs on free ports through the g settings.
    /// </summary>
    public class FirmwareTests
    {
        /// <summary>
        /// Run collects what the loader's events report; they are written on the loader's threads
        /// and read only after Update's wait ends. m_bConnectionScreenForBF stays null if the
        /// connection screen was never requested.
        /// </summary>
        class Run
        {
            public List<int> m_Progress = new List<int>();
            public bool m_bDone;
            public bool m_bInterrupted;
            public bool? m_bConnectionScreenForBF;
            public FirmwareLoader m_Loader;
        }

        /// <summary>
        /// Only DisplayMessageWhendone and LaunchConnectionScreenEvent end the wait.
        /// FirmwareUpdateInterrupted just records itself, since an interrupted update goes on to
        /// request the connection screen.
        /// </summary>
        static Run Update(PmmSimulator simulator, byte[] image)
        {
            g.m_BroadcastAddress = IPAddress.Loopback;
            g.m_BroadcastRxPort = simulator.UdpPort;
            // These are static fields, shared by every loader, so each run sets them again before
            // it starts.
            g.m_BroadcastTxPortBF = 0;
            Run run = new Run();
            ManualResetEvent ended = new ManualResetEvent(false);
            // The record is built from the simulator's own discovery reply, in the "address  --
            // record" form the detector produces.
            DeviceInfo device = new DeviceInfo("127.0.0.1  --  " + simulator.m_DiscoveryReply);
            run.m_Loader = new FirmwareLoader(new BlackfinDownloaderLite(device), device);
            run.m_Loader.ProgressValueUpdater += (sender, value) => run.m_Progress.Add(value);
            run.m_Loader.DisplayMessageWhendone += (sender, ok) => { run.m_bDone = ok; ended.Set(); };
            run.m_Loader.FirmwareUpdateInterrupted += (sender, e) => run.m_bInterrupted = true;
            run.m_Loader.LaunchConnectionScreenEvent += (sender, isBFMode) => { run.m_bConnectionScreenForBF = isBFMode; ended.Set(); };
            run.m_Loader.StartFirmwareLoader(new MemoryStream(image));
            // Neither ending event within 60 s fails the test here instead of hanging it.
            Assert.True(ended.WaitOne(60000));
            return run;
        }

        static byte[] MakeImage(int length)
        {
            byte[] image = new byte[length];
            // Seed 4 gives the same bytes on every run, so a mismatch is repeatable.
            new Random(4).NextBytes(image);
            return image;
        }

        [Fact]
        public void UpdateSendsImageToBootloaderAndEndsAtFullProgress()
        {
            PmmSimulator simulator = new PmmSimulator(0, 8002, 8000);
            simulator.Start();
            try
            {
                // Not a multiple of 512, so the last packet is padded past the image.
                byte[] image = MakeImage(1300);
                // 1300 bytes is two full 512-byte packets plus 276 bytes, so the third packet
                // carries 236 padding bytes; the received image still equals the 1300 sent.
                Run run = Update(simulator, image);

                Assert.True(run.m_bDone);
                Assert.True(run.m_Loader.IsLoaderProcessComplete);
                Assert.Equal(image, simulator.m_ReceivedImage);
                Assert.Equal(100, run.m_Progress[run.m_Progress.Count - 1]);
                // After a successful update the simulator is no longer in bootloader mode.
                Assert.False(simulator.m_bBootloaderMode);
                Assert.False(run.m_bInterrupted);
            }
            finally
            {
                simulator.Stop();
            }
        }

        [Fact]
        public void EraseErrorInterruptsUpdateAndReopensBootloaderSearch()
        {
            PmmSimulator simulator = new PmmSimulator(0, 8002, 8000);
            // A 1024-byte flash is smaller than the 1300-byte image, so the erase fails before any
            // image is accepted.
            simulator.m_FlashSize = 1024;
            simulator.Start();
            try
            {
                Run run = Update(simulator, MakeImage(1300));

                Assert.True(run.m_bInterrupted);
                // True means the connection screen is requested in bootloader mode.
                Assert.True(run.m_bConnectionScreenForBF);
                Assert.False(run.m_bDone);
                Assert.False(run.m_Loader.IsLoaderProcessComplete);
                Assert.Null(simulator.m_ReceivedImage);
            }
            finally
            {
                simulator.Stop();
            }
        }

        [Fact]
        public void InvalidDeviceInterruptsUpdate()
        {
            // An unknown device type makes the record invalid, and the loader reports the
            // interruption before StartFirmwareLoader returns, so no wait is needed.
            DeviceInfo device = new DeviceInfo("127.0.0.1  --  XYZ");
            FirmwareLoader loader = new FirmwareLoader(new BlackfinDownloaderLite(device), device);
            bool interrupted = false;
            loader.FirmwareUpdateInterrupted += (sender, e) => interrupted = true;
            loader.StartFirmwareLoader(new MemoryStream(MakeImage(512)));
            Assert.True(interrupted);
        }
    }
}
