// Stand-in for the instrument: it is not the device's firmware, only enough of the device for the
// driver to run against it on this machine. On 127.0.0.1 it answers the UDP discovery datagram
// "DALLENO" with a simulator record, and on TCP it takes ';'-terminated text commands: "qc;",
// "QT;" and "BUZZER,T,<s>,<a>,<b>;", on its command port and its RTS port alike (the firmware
// loader sends "QT;" and "SWI;" to the RTS port). Other commands are added by registering handlers
// in m_Commands from further partial files of this class (see the constructor).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Simulator
{
    public partial class PmmSimulator
    {
        #region Variables
        string m_SerialNumber = "SIM0001";
        string m_FirmwareVer = "2.1.0";
        string m_BootloaderVer = "1.4";
        string m_CpldVer = "3";
        string m_Model = "PMM2";
        string m_DspVer = "B";
        string m_VpmmVer = "C";
        string m_IpmmVer = "C";
        string m_CalDate = "2026/01/15";

        /// <summary>
        /// The answer to "DALLENO"; the detector puts the sender's IP in front of it.
        /// </summary>
        public string m_DiscoveryReply;

        /// <summary>
        /// Handlers by command word, the text before the first ','. A handler gets the client
        /// socket and the ','-separated words of the command (the word itself first) and returns
        /// the reply text, or null for none. The socket lets a handler read raw data that follows
        /// its command.
        /// </summary>
        Dictionary<string, Func<Socket, string[], string>> m_Commands = new Dictionary<string, Func<Socket, string[], string>>();

        /// <summary>
        /// Characters that end a command.
        /// </summary>
        char[] m_Terminators = { ';' };

        /// <summary>
        /// The delay in seconds of the last buzzer request.
        /// </summary>
        int m_BuzzerDelaySecs;

        int m_UdpPort;
        int m_TcpPort;
        int m_RtsPort;
        UdpClient m_Udp;
        TcpListener m_Tcp;
        TcpListener m_Rts;
        List<Socket> m_Clients = new List<Socket>();
        #endregion

        #region Extension points
        /// <summary>
        /// Each is written in its own partial file and adds its handlers to m_Commands.
        /// </summary>
        partial void RegisterMeasurementCommands();
        partial void RegisterBootloaderCommands();
        #endregion

        #region Constructor
        /// <summary>
        /// Port 0 picks a free port; UdpPort and TcpPort give the ports in use after Start. The
        /// driver's firmware loader needs the RTS port at 8000.
        /// </summary>
        public PmmSimulator(int udpPort = 8001, int tcpPort = 8002, int rtsPort = 0)
        {
            m_UdpPort = udpPort;
            m_TcpPort = tcpPort;
            m_RtsPort = rtsPort;
            m_DiscoveryReply = "PMM - Simulator - " + m_FirmwareVer;
            m_Commands["qc"] = QueryQc;
            m_Commands["QT"] = (client, words) => null;
            m_Commands["BUZZER"] = SetBuzzer;
            RegisterMeasurementCommands();
            RegisterBootloaderCommands();
        }
        #endregion

        #region Public Methods
        public int UdpPort
        {
            get { return m_UdpPort; }
        }

        public int TcpPort
        {
            get { return m_TcpPort; }
        }

        public void Start()
        {
            m_Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, m_UdpPort));
            m_UdpPort = ((IPEndPoint)m_Udp.Client.LocalEndPoint).Port;
            m_Tcp = new TcpListener(IPAddress.Loopback, m_TcpPort);
            m_Tcp.Start();
            m_TcpPort = ((IPEndPoint)m_Tcp.LocalEndpoint).Port;
            m_Rts = new TcpListener(IPAddress.Loopback, m_RtsPort);
            m_Rts.Start();
            new Thread(AnswerDiscovery) { IsBackground = true }.Start();
            new Thread(() => AcceptClients(m_Tcp)) { IsBackground = true }.Start();
            new Thread(() => AcceptClients(m_Rts)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_Udp.Close();
            m_Tcp.Stop();
            m_Rts.Stop();
            lock (m_Clients)
            {
                foreach (Socket client in m_Clients)
                {
                    client.Close();
                }
                m_Clients.Clear();
            }
        }

        /// <summary>
        /// Runs one command without its terminator and returns the reply, or null for none.
        /// Unknown commands get no reply.
        /// </summary>
        public string Dispatch(Socket client, string cmd)
        {
            string[] words = cmd.Split(',');
            Func<Socket, string[], string> handler;
            if (m_Commands.TryGetValue(words[0].Trim(), out handler))
            {
                return handler(client, words);
            }
            Console.WriteLine("Unknown command: " + cmd);
            return null;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Nine key:value fields in the order the driver reads them, then '|'.
        /// </summary>
        string QueryQc(Socket client, string[] words)
        {
            return "SN:" + m_SerialNumber + ",BL:" + m_BootloaderVer + ",FW:" + m_FirmwareVer + ",CPLD:" + m_CpldVer + ",MODEL:" + m_Model
                + ",DSP:" + m_DspVer + ",VPMM:" + m_VpmmVer + ",IPMM:" + m_IpmmVer + ",CAL:" + m_CalDate + "|";
        }

        /// <summary>
        /// "BUZZER,T,<s>,<a>,<b>": sound the buzzer after s seconds. The stand-in has no buzzer, so
        /// it keeps the request and says so.
        /// </summary>
        string SetBuzzer(Socket client, string[] words)
        {
            if (words.Length >= 3 && int.TryParse(words[2], out m_BuzzerDelaySecs))
            {
                Console.WriteLine("Buzzer in " + m_BuzzerDelaySecs + " s");
            }
            return null;
        }
        #endregion

        #region Private Methods
        void AnswerDiscovery()
        {
            try
            {
                while (true)
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    byte[] received = m_Udp.Receive(ref sender);
                    if (Encoding.ASCII.GetString(received).Trim() == "DALLENO")
                    {
                        byte[] reply = Encoding.ASCII.GetBytes(m_DiscoveryReply);
                        m_Udp.Send(reply, reply.Length, sender);
                    }
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        void AcceptClients(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    Socket client = listener.AcceptSocket();
                    lock (m_Clients)
                    {
                        m_Clients.Add(client);
                    }
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Reads commands until the client closes, answering each in turn.
        /// </summary>
        void Serve(Socket client)
        {
            StringBuilder pending = new StringBuilder();
            byte[] buffer = new byte[4096];
            try
            {
                int count;
                while ((count = client.Receive(buffer)) > 0)
                {
                    pending.Append(Encoding.ASCII.GetString(buffer, 0, count));
                    int end;
                    while ((end = pending.ToString().IndexOfAny(m_Terminators)) >= 0)
                    {
                        string cmd = pending.ToString(0, end);
                        pending.Remove(0, end + 1);
                        string reply = Dispatch(client, cmd);
                        if (reply != null)
                        {
                            client.Send(Encoding.ASCII.GetBytes(reply));
                        }
                    }
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
            client.Close();
        }
        #endregion
    }
}
