using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PmmDriver.Logging;

namespace PmmDriver
{
    /// <summary>
    /// One instrument: the TCP command connection and the latest readings. Commands are ASCII
    /// text ending in ';'. This part holds the connection; the readings are filled elsewhere.
    /// </summary>
    public partial class Pmm
    {
        #region Variables
        /// <summary>
        /// The fixed system frequencies in Hz; HarmonicsData.m_FrequencyList names them from its
        /// second entry on.
        /// </summary>
        public static double[] SYSFREQ = { 16.667, 25, 50, 60, 400 };

        /// <summary>
        /// Must be set before Open; its m_IPaddress is the address connected to.
        /// </summary>
        public DeviceInfo m_DeviceInfo;
        public Socket m_Sock;

        /// <summary>
        /// Milliseconds QueryPmm waits for the first byte of a reply.
        /// </summary>
        int m_ReplyTimeoutMs = 2000;

        public Vector[] m_VVectors = new Vector[4];
        public Vector[] m_IVectors = new Vector[4];
        public Vector[] m_LLVectors = new Vector[3];
        public Config m_Cfg = new Config();
        public WaveformData m_WaveformData = new WaveformData();
        public HarmonicsData m_HarmonicsData = new HarmonicsData();
        public double[] m_Watts = new double[4];
        public double[] m_Vars = new double[4];
        public double[] m_Pf = new double[4];
        public double[] m_VAs = new double[4];
        public bool[] m_bBiState = new bool[2];
        public double[] m_TimerSecs = new double[10];
        public Battery m_Battery = new Battery();
        public int m_UpdateCount;
        #endregion

        #region Constructor
        /// <summary>
        /// The new instance becomes g.m_Pmm, the instrument in use.
        /// </summary>
        public Pmm()
        {
            for (int i = 0; i < 4; i++)
            {
                m_VVectors[i] = new Vector();
                m_IVectors[i] = new Vector();
            }
            for (int i = 0; i < 3; i++)
            {
                m_LLVectors[i] = new Vector();
            }
            m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            g.m_Pmm = this;
        }
        #endregion

        #region Connection
        /// <summary>
        /// Connects to m_DeviceInfo's address on the given TCP port. A failure is logged and
        /// gives false.
        /// </summary>
        public bool Open(int port)
        {
            try
            {
                m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_Sock.Connect(new IPEndPoint(IPAddress.Parse(m_DeviceInfo.m_IPaddress), port));
            }
            catch (Exception ex)
            {
                PmmDriverLogger.LogDriverError("Pmm:Open(): Error occurred while connecting on port " + port + ".", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the command as given; the caller ends it with ';'. A failed send is logged.
        /// </summary>
        public void Write(string cmd)
        {
            try
            {
                byte[] byteData = Encoding.ASCII.GetBytes(cmd);
                m_Sock.Send(byteData, byteData.Length, SocketFlags.None);
            }
            catch (Exception ex)
            {
                PmmDriverLogger.LogDriverError("Pmm:Write(): Error occurred while sending cmd. Cmd = " + cmd + ".", ex);
            }
        }

        /// <summary>
        /// Sends the command and returns the reply text: all that arrives until the socket has no
        /// more data waiting. Gives "" when nothing arrives within m_ReplyTimeoutMs or on error.
        /// </summary>
        public string QueryPmm(string cmd)
        {
            StringBuilder reply = new StringBuilder();
            byte[] receivedData = new byte[4096];
            Write(cmd);
            try
            {
                m_Sock.ReceiveTimeout = m_ReplyTimeoutMs;
                do
                {
                    int count = m_Sock.Receive(receivedData, receivedData.Length, SocketFlags.None);
                    if (count == 0)
                        break;
                    reply.Append(Encoding.ASCII.GetString(receivedData, 0, count));
                } while (m_Sock.Available > 0);
            }
            catch (Exception ex)
            {
                PmmDriverLogger.LogDriverError("Pmm:QueryPmm(): Error occurred while receiving reply. Cmd = " + cmd + ".", ex);
            }
            return reply.ToString();
        }

        public void Close()
        {
            try
            {
                if (m_Sock.Connected)
                    m_Sock.Shutdown(SocketShutdown.Both);
                m_Sock.Close();
            }
            catch (Exception ex)
            {
                PmmDriverLogger.LogDriverError("Pmm:Close(): Error occurred while closing the connection.", ex);
            }
        }
        #endregion

        #region Readings
        /// <summary>
        /// True when voltages are shown line-to-line.
        /// </summary>
        public bool IsPhaseToPhaseMode()
        {
            return m_Cfg.m_MeasDispMode != MEAS_DISP_MODE.LN_LN;
        }

        /// <summary>
        /// Wraps an angle in degrees into 0 to below 360; -30 gives 330.
        /// </summary>
        public double Phase0to360(double phase)
        {
            phase %= 360.0;
            return phase < 0 ? phase + 360.0 : phase;
        }
        #endregion
    }
}
