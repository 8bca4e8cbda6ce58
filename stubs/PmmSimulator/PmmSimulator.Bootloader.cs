// Bootloader side of the instrument stand-in (see PmmSimulator.cs): not the device's bootloader,
// only enough of it for the driver's firmware update to run on this machine. "SWI;" switches the
// stand-in to its bootloader: discovery is then answered "BF - <serial>", and it takes "QLR:"
// (loader revision) and the erase commands "LDR,<len>,0;" / "PRO,<len>,0;", answered OK or
// ERROR. After an OK it receives the image in 512-byte packets, keeps the <len> bytes the command
// declared, acknowledges each packet, answers the packet that completes the image with "COMP;"
// and returns to normal mode.
using System;
using System.Net.Sockets;
using System.Text;

namespace Simulator
{
    public partial class PmmSimulator
    {
        #region Variables
        /// <summary>
        /// Flash size in bytes: an erase for a longer image, or for none, is answered ERROR.
        /// </summary>
        public int m_FlashSize = 4 * 1024 * 1024;

        /// <summary>
        /// The image of the last completed download, as many bytes as its erase command declared.
        /// </summary>
        public byte[] m_ReceivedImage;

        public bool m_bBootloaderMode;

        const int PACKET_SIZE = 512;
        string m_NormalDiscoveryReply;
        #endregion

        #region Bootloader Commands
        partial void RegisterBootloaderCommands()
        {
            m_Commands["SWI"] = SwitchToBootloader;
            m_Commands["QLR"] = (client, words) => m_bBootloaderMode ? m_BootloaderVer : null;
            m_Commands["LDR"] = EraseAndReceive;
            m_Commands["PRO"] = EraseAndReceive;
        }

        /// <summary>
        /// The bootloader announces the serial of the running unit's discovery record, the field
        /// after its type, and ends its "QLR:" query with ':'.
        /// </summary>
        string SwitchToBootloader(Socket client, string[] words)
        {
            if (!m_bBootloaderMode)
            {
                m_NormalDiscoveryReply = m_DiscoveryReply;
                m_DiscoveryReply = "BF - " + m_DiscoveryReply.Split('-')[1].Trim();
                m_Terminators = new[] { ';', ':' };
                m_bBootloaderMode = true;
                Console.WriteLine("Switched to the bootloader");
            }
            return null;
        }

        /// <summary>
        /// "LDR|PRO,<len>,0": erases for len bytes, then reads full 512-byte packets until len
        /// bytes are in; the last packet is padded past the image.
        /// </summary>
        string EraseAndReceive(Socket client, string[] words)
        {
            int length;
            if (!m_bBootloaderMode)
            {
                return null;
            }
            if (words.Length < 2 || !int.TryParse(words[1], out length) || length <= 0 || length > m_FlashSize)
            {
                Console.WriteLine("Erase refused: " + string.Join(",", words));
                return "ERROR";
            }
            client.Send(Encoding.ASCII.GetBytes("OK"));

            byte[] image = new byte[length];
            byte[] packet = new byte[PACKET_SIZE];
            int received = 0;
            while (true)
            {
                int count = 0;
                while (count < PACKET_SIZE)
                {
                    int read = client.Receive(packet, count, PACKET_SIZE - count, SocketFlags.None);
                    if (read == 0)
                    {
                        return null;
                    }
                    count += read;
                }
                int kept = Math.Min(PACKET_SIZE, length - received);
                Array.Copy(packet, 0, image, received, kept);
                received += kept;
                if (received == length)
                {
                    break;
                }
                client.Send(Encoding.ASCII.GetBytes("OK"));
            }

            m_ReceivedImage = image;
            m_DiscoveryReply = m_NormalDiscoveryReply;
            m_Terminators = new[] { ';' };
            m_bBootloaderMode = false;
            Console.WriteLine(words[0] + ": received " + length + " bytes, back to normal mode");
            return "COMP;";
        }
        #endregion
    }
}
