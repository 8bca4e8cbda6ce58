using System.Net;

namespace PmmDriver
{
    /// <summary>
    /// Driver-wide state: the live instrument and the UDP discovery ports.
    /// </summary>
    public static class g
    {
        /// <summary>
        /// The instrument in use; each new Pmm sets it. FFT reads its vectors.
        /// </summary>
        public static Pmm m_Pmm;

        /// <summary>
        /// A detector binds its local socket on the Tx port and sends its query to the Rx port;
        /// the device answers to the Tx port. A search for a unit in its bootloader binds the BF
        /// Tx port instead.
        /// </summary>
        public static int m_BroadcastTxPort = 8002;
        public static int m_BroadcastRxPort = 8001;
        public static int m_BroadcastTxPortBF = 8003;

        /// <summary>
        /// Where UdpDeviceDetecter.SafeDetectDevices sends its query. Point it at 127.0.0.1 to
        /// search this machine only.
        /// </summary>
        public static IPAddress m_BroadcastAddress = IPAddress.Broadcast;
    }
}
