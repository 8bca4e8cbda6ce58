// Starts the instrument stand-in from the command line: PmmSimulator.exe [udpPort] [tcpPort]
// [command]... (defaults 8001 and 8002, RTS port 8000), on 127.0.0.1, until Ctrl+C. Each further
// argument is run as a command first, e.g. "SIG,0,120,0,60,0,3,10" for V1 at 120 V, 60 Hz with 10 %
// third harmonic.
using System;
using System.Threading;

namespace Simulator
{
    static class Program
    {
        static void Main(string[] args)
        {
            PmmSimulator simulator = new PmmSimulator(args.Length > 0 ? int.Parse(args[0]) : 8001, args.Length > 1 ? int.Parse(args[1]) : 8002, 8000);
            for (int i = 2; i < args.Length; i++)
                simulator.Dispatch(null, args[i].TrimEnd(';'));
            simulator.Start();
            Console.WriteLine("PMM stand-in on 127.0.0.1: UDP " + simulator.UdpPort + ", TCP " + simulator.TcpPort + " and 8000. Ctrl+C stops it.");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            simulator.Stop();
        }
    }
}
