// Starts the instrument stand-in from the command line: PmmSimulator.exe [udpPort] [tcpPort]
// (defaults 8001 and 8002), on 127.0.0.1, until Ctrl+C.
using System;
using System.Threading;

namespace Simulator
{
    static class Program
    {
        static void Main(string[] args)
        {
            PmmSimulator simulator = new PmmSimulator(args.Length > 0 ? int.Parse(args[0]) : 8001, args.Length > 1 ? int.Parse(args[1]) : 8002);
            simulator.Start();
            Console.WriteLine("PMM stand-in on 127.0.0.1: UDP " + simulator.UdpPort + ", TCP " + simulator.TcpPort + ". Ctrl+C stops it.");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            simulator.Stop();
        }
    }
}
