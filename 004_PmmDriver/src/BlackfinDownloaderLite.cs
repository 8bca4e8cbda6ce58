/*
 * Drives a firmware download to a networked device over TCP. Connect opens one of two sockets.
 * When the DeviceInfo's m_IsInBFmode flag is clear, it opens a command socket on port 8000,
 * falling back to 8002 if a probe send fails. When the flag is set, it opens a download socket on
 * 8002. SwitchToBootloader sends a command over the command socket and then closes both sockets. A
 * download sends a command carrying the image length, waits for an OK reply, then streams the
 * image in 512-byte packets, reading a reply after each one and stopping on a completion token.
 * Status and progress reach the UI through PropertyChanged notifications and two events.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using PmmDriver.Logging;

namespace PmmDriver
{
    /// <summary>
    /// Holds one device's sockets and progress state. The DeviceInfo passed to the constructor
    /// supplies the address and mode, and each connect creates new Socket objects rather than
    /// reusing old ones.
    /// </summary>
    public class BlackfinDownloaderLite : INotifyPropertyChanged
    {


        /// <summary>
        /// Raw ASCII text of the last loader revision reply, as decoded from a 10-byte buffer, so a
        /// shorter reply leaves trailing zero characters; only QueryLoaderRev writes it.
        /// </summary>
        string LoaderRevList = "";

        public DeviceInfo deviceInfo;

        /// <summary>
        /// Command socket port. It starts at 8000 and switches to the alternate port when the probe
        /// in SetupRtsConnection fails, and it stays there, so later connects on this instance go
        /// straight to 8002.
        /// </summary>
        private int m_IPport = 8000;
        /// <summary>
        /// Fallback port for the command socket and the only port the download socket uses.
        /// </summary>
        private const int m_IPportAlt = 8002;
        /// <summary>
        /// Image file path. The path-based DownloadSelectedApplication sets it, and
        /// DoExecuteDownload reopens it when the stream it was given cannot be read.
        /// </summary>
        private string m_AppPath = "";

        public Socket rtsSocket;
        public Socket tcpSocket;


        private const int APP_BUF_SZ = 512; // buffer size in bytes for downloading applications
        private string m_StatusData = "";

        /// <summary>
        /// Setting it raises PropertyChanged for bound views. UpdateStatus also raises
        /// StatusMessageUpdater, but SendCommandPacket sets this property directly, so device reply
        /// text reaches only property listeners.
        /// </summary>
        public string StatusData 
        {
            set 
            {
                m_StatusData = value;
                OnPropertyChanged("StatusData");
            }
            get { return m_StatusData; }
        }

        /// <summary>
        /// Running byte count used as download progress. SendCommandPacket seeds it with the
        /// command length on OK, and DoExecuteDownload adds each packet's sent bytes and caps the
        /// total at the image length.
        /// </summary>
        public int m_ProgressBarData = 0;
        public int ProgressBarData 
        {
            set 
            {
                m_ProgressBarData = value;
                OnPropertyChanged("ProgressBarData");
            }
            get { return m_ProgressBarData; }
        }

        /// <summary>
        /// Set when Connect opens the download socket; together with the loader flag it selects the
        /// "Downloading loader" wording instead of "Programming loader".
        /// </summary>
        private bool bNewLoader = false;

        /// <summary>
        /// Tokens that SendCommandPacket looks for as substrings anywhere in the command reply.
        /// </summary>
        private const string OK = "OK";
        private const string ERROR = "ERROR";

        /// <summary>
        /// StatusMessageUpdater carries each UpdateStatus text; ProgressValueUpdater carries a
        /// whole-number percentage from UpdateProgress.
        /// </summary>
        public event EventHandler<string> StatusMessageUpdater;
        public event EventHandler<int> ProgressValueUpdater;

        public BlackfinDownloaderLite(DeviceInfo PmmDeviceInfo)
        {
            this.deviceInfo = PmmDeviceInfo;
        }

        /// <summary>
        /// Opens exactly one of the two sockets depending on the device mode. Connect failures are
        /// only logged, so callers must check Connected before use, as DownloadSelectedApplication
        /// does.
        /// </summary>
        public void Connect()
        {
            if (!deviceInfo.m_IsInBFmode)
            {
                this.SetupRtsConnection();
            }
            else
            {
                this.SetupIPconnection();
                bNewLoader = true;
            }
        }

        /// <summary>
        /// Shuts down whichever sockets are open and posts a status for each; the TCP branch also
        /// posts a status when that socket is absent or not connected.
        /// </summary>
        public void Disconnect()
        {
            if (tcpSocket != null && tcpSocket.Connected)
            {
                ShutdownIpSocket();
                this.UpdateStatus("TCP/IP Socket connected.");
            }
            else
            {
                this.UpdateStatus("TCP/IP Socket not connected.");
            }

            if (rtsSocket != null && rtsSocket.Connected)
            {
                ShutdownRtsSocket();
                this.UpdateStatus("RTS disconnected.");
            }
        }

        /// <summary>
        /// Assumes tcpSocket is non-null; every caller checks that first.
        /// </summary>
        private void ShutdownIpSocket()
        {
            if (tcpSocket.Connected)
            {
                tcpSocket.Shutdown(SocketShutdown.Both);
                tcpSocket.Close();
            }
        }

        /// <summary>
        /// Sends on rtsSocket, so it needs a prior Connect made with m_IsInBFmode clear.
        /// </summary>
        public void SwitchToBootloader()
        {
            if (deviceInfo.m_IPaddress == null || deviceInfo.m_IPaddress.Contains("Find Timeout"))
            {
                this.UpdateStatus("Ensure the device contains a valid IP address and try again.");
                return;
            }

            string cmdId = "SWI;";
            byte[] byteData = System.Text.Encoding.ASCII.GetBytes(cmdId);

            this.SendRtsCmd(byteData);

            // Keeps the connection open for a second after the send before both sockets are torn
            // down.
            System.Threading.Thread.Sleep(1000);

            this.CloseSockets();
        }

        /// <summary>
        /// Does nothing when the command socket is not connected. A send that throws shuts the
        /// socket down without logging or a status, so the caller sees no error.
        /// </summary>
        private void SendRtsCmd(byte[] cmd)
        {
            if (rtsSocket.Connected)
            {
                try
                {
                    rtsSocket.Send(cmd, cmd.Length, SocketFlags.None);
                }
                catch 
                {
                    this.ShutdownRtsSocket();
                }
            }
        }

        /// <summary>
        /// Same teardown as Disconnect but silent; used after the switch command and at the end of
        /// a successful download.
        /// </summary>
        private void CloseSockets()
        {
            if (rtsSocket != null && rtsSocket.Connected)
            {
                this.ShutdownRtsSocket();
            }

            if (tcpSocket != null && tcpSocket.Connected)
            {
                this.ShutdownIpSocket();
            }
        }

        /// <summary>
        /// Connects the command socket, then probes it with IfSocketForciblyClosed. If the probe
        /// send throws, a new socket is connected on the alternate port. A connect failure on
        /// either attempt is logged and returns before the "RTS connected." status.
        /// </summary>
        private void SetupRtsConnection()
        {
            IPAddress par_IP_address = IPAddress.Parse(deviceInfo.m_IPaddress);
            rtsSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint par_eP_point = new IPEndPoint(par_IP_address, m_IPport);
            // The command socket gets a 6000-byte receive buffer, while its send buffer matches
            // the 512-byte application packet size.
            rtsSocket.ReceiveBufferSize = 6000;
            rtsSocket.SendBufferSize = APP_BUF_SZ;

            try
            {
                rtsSocket.Connect(par_eP_point);
            }
            catch (Exception ex)
            {
                PmmDriverLogger.LogError("BlackfinDownloaderLite:SetupRtsConnection(): Error occurred while setting up RTS connection.", ex);
                return;
            }

            if (IfSocketForciblyClosed())
            {
                m_IPport = m_IPportAlt;
                rtsSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                par_eP_point = new IPEndPoint(par_IP_address, m_IPport);
                rtsSocket.ReceiveBufferSize = 6000;
                rtsSocket.SendBufferSize = APP_BUF_SZ;

                try
                {
                    rtsSocket.Connect(par_eP_point);
                }
                catch (Exception ex)
                {
                    PmmDriverLogger.LogError("BlackfinDownloaderLite:SetupRtsConnection(): Error occurred while setting up RTS connection (part 2).", ex);
                    return;
                }
            }

            this.UpdateStatus("RTS connected.");
        }

        /// <summary>
        /// Connects the download socket directly to the alternate port with 512-byte buffers. There
        /// is no probe or fallback, and a failure is only logged, leaving an unconnected socket
        /// that later Connected checks reject.
        /// </summary>
        private void SetupIPconnection()
        {
            IPAddress par_IP_address = IPAddress.Parse(deviceInfo.m_IPaddress);
            //Setup TCP/IP connection and command socket
            tcpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint par_eP_point = new IPEndPoint(par_IP_address, m_IPportAlt);
            tcpSocket.ReceiveBufferSize = APP_BUF_SZ;
            tcpSocket.SendBufferSize = APP_BUF_SZ;

            try
            {
                tcpSocket.Connect(par_eP_point);
            }
            catch (Exception ex)
            {
                PmmDriverLogger.LogError("BlackfinDownloaderLite:SetupIPconnection(): Error occurred while setting up TCP connection.", ex);
            }
        }

        /// <summary>
        /// Sends "QLR:" and stores one receive of up to 10 bytes as text in LoaderRevList. Any send
        /// or receive error closes the download socket and leaves LoaderRevList unchanged.
        /// </summary>
        private void QueryLoaderRev()
        {
            byte[] receivedData = new byte[10];
            
            String cmdId = "QLR:";
            byte[] byteData = System.Text.Encoding.ASCII.GetBytes(cmdId);
            String rcvMessage;

            try
            {
                tcpSocket.Send(byteData, byteData.Length, SocketFlags.None);
            }
            catch (Exception ex)
            {
                PmmDriverLogger.LogError("BlackfinDownloaderLite:QueryLoaderRev(): Error occurred while querying loader revision cmd. Cmd = " + cmdId + ". Shutting down and closing TCP socket.", ex);
                tcpSocket.Shutdown(SocketShutdown.Both);
                tcpSocket.Close();

                return;
            }

            try
            {
                tcpSocket.Receive(receivedData, receivedData.Length, SocketFlags.None);

                rcvMessage = System.Text.Encoding.ASCII.GetString(receivedData);
            }
            catch (SocketException sEx)
            {
                this.UpdateStatus("Received timeout on QLR cmd.");
                PmmDriverLogger.LogError("BlackfinDownloaderLite:QueryLoaderRev(): SocketException occurred while receiving response from loader revision query. Shutting down and closing TCP socket.", sEx);
                tcpSocket.Shutdown(SocketShutdown.Both);
                tcpSocket.Close();

                return;
            }
            catch (Exception ex)
            {
                PmmDriverLogger.LogError("BlackfinDownloaderLite:QueryLoaderRev(): Error occurred while receiving response from loader revision query. Shutting down and closing TCP socket.", ex);
                tcpSocket.Shutdown(SocketShutdown.Both);
                tcpSocket.Close();

                return;
            }

            this.LoaderRevList = rcvMessage;
        }

        /// <summary>
        /// Tests a freshly connected command socket by sending "QT;". A send that throws is taken
        /// to mean the peer closed it, so the socket is shut down and true is returned. An
        /// unconnected socket returns false without sending.
        /// </summary>
        private bool IfSocketForciblyClosed()
        {
            bool returnVal = false;
            string cmdId = "QT;";
            byte[] byteData = System.Text.Encoding.ASCII.GetBytes(cmdId);

            if (rtsSocket.Connected)
            {
                try
                {
                    rtsSocket.Send(byteData, byteData.Length, SocketFlags.None);
                }
                catch (Exception ex)
                {
                    PmmDriverLogger.LogError("BlackfinDownloaderLite:IfSocketForciblyClosed(): Error occurred while checking if socket forcibly closed. Cmd = " + cmdId + ". Shutting down and closing RTS socket.", ex);
                    returnVal = true;
                    this.ShutdownRtsSocket();
                }
            }
            return returnVal;
        }

        private void ShutdownRtsSocket()
        {
            rtsSocket.Shutdown(SocketShutdown.Both);
            rtsSocket.Close();
        }

        /// <summary>
        /// Path-based entry point. An empty path only posts a status, and an unconnected download
        /// socket makes it return silently; otherwise it programs the file as an application, not a
        /// loader.
        /// </summary>
        public void DownloadSelectedApplication(String AppPath)
        {
            if (AppPath.Length == 0)
            {
                this.UpdateStatus("No Selected App to download");
            }
            else
            {
                m_AppPath = AppPath;
                if (tcpSocket.Connected)
                {
                    this.ExecuteDownload(false);
                }
            }
        }

        /// <summary>
        /// The loader flag arrives boxed as object and picks the "LDR," prefix for a loader or
        /// "PRO," for an application. The byte length comes from FileInfo and the data from
        /// ConvertFileToStream.
        /// </summary>
        private void ExecuteDownload(object ldrFlag)
        {
            Int32 numberOfApps = 0;
            String cmdId;


            if ((bool)ldrFlag)
            {
                cmdId = "LDR,";
            }
            else
            {
                cmdId = "PRO,";
            }
            
            if (numberOfApps != 0)
            {
                this.UpdateStatus("ERROR- File have only One App");
                return;
            }

            FileInfo fileInfo = new FileInfo(m_AppPath);
            Stream fs = ConvertFileToStream();

            this.DoExecuteDownload(fs, fileInfo.Length, ldrFlag, 0, cmdId);
        }

        private Stream ConvertFileToStream()
        {
            FileStream fs1 = File.OpenRead(m_AppPath);

            using (MemoryStream ms = new MemoryStream())
            {
                fs1.CopyTo(ms);
                byte[] buffer = ms.ToArray();
                ms.Read(buffer, 0, buffer.Length);
                return ms;
            }
        }    

        /// <summary>
        /// Downloads an application held in an already opened stream to the device.
        /// </summary>
        /// <param name="file">In-memory File object</param>
        /// <param name="fileLength">Length in bytes</param>
        /// <returns>Whether the download succeeded</returns>
        public bool DownloadSelectedApplication(Stream file, long fileLength)
        {
            // A zero length is treated as no selection and the stream is not inspected. fileLength
            // must equal the stream's byte count, because it goes into the device command and sets
            // the progress maximum.
            if (fileLength == 0)
            {
                this.UpdateStatus("No Selected App to download");
                return false;
            }
            else
            {
                if (tcpSocket.Connected)
                {
                    string cmdId;

                    bool ldrFlag = false;

                    if (ldrFlag)
                    {
                        cmdId = "LDR,";
                    }
                    else
                    {
                        cmdId = "PRO,";
                    }
                    // Always uses the application prefix here; DoExecuteDownload closes the
                    // caller's stream after the packet loop finishes.
                    return this.DoExecuteDownload(file, fileLength, ldrFlag, 0, cmdId);
                }
                else
                {
                    this.UpdateStatus("Failed sending selected firmware file to device. Check the connection and try again.");
                    return false;
                }
            }
        }

        /// <summary>
        /// Sends the erase command, writes the stream content to the device via the TCP socket in packets,
        /// waits for completion, then closes the sockets and waits for the device to reboot.
        /// </summary>
        /// <param name="file">In-memory stream</param>
        /// <param name="fileLength">Length (bytes) of the in-memory stream</param>
        /// <param name="ldrFlag">Flag explaining whether we are downloading the loader</param>
        /// <param name="AppsFlag">Unused</param>
        /// <param name="cmdId">Command being sent to the device</param>
        /// <returns>Whether the transfer was a success</returns>
        private bool DoExecuteDownload(Stream file, long fileLength, object ldrFlag, int AppsFlag, string cmdId)
        {
            try
            {

                // An unreadable stream is closed and replaced by the file at m_AppPath. If opening
                // that file throws, the catch below posts a status and the download ends before
                // any command is sent.
                if (!file.CanRead)
                {
                    file.Close();
                    file = File.OpenRead(m_AppPath);
                }

                if (!file.CanRead)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.UpdateStatus("Failed reading file. Ensure the correct file was selected and try again.");
                PmmDriverLogger.LogError("BlackfinDownloaderLite:DoExecuteDownload(): Failed opening file stream. File = " + m_AppPath, ex);
                return false;
            }

            // Rewinds so the whole image is sent even if the stream was already read; this
            // assignment needs a seekable stream.
            file.Position = 0;
            BinaryReader reader = new BinaryReader(file);

            long FileLen2Burn = fileLength;
            // Command layout is prefix, length, then ",0;"; for example, a 1300-byte application
            // gives "PRO,1300,0;", which is 11 bytes.
            byte[] cmdPkt = System.Text.Encoding.ASCII.GetBytes(cmdId + FileLen2Burn.ToString() + "," + 0.ToString() + ";");

            // The Int32 length is the progress maximum; Convert.ToInt32 throws OverflowException
            // for an image longer than Int32.MaxValue bytes.
            Int32 TotalBurnSz4Erase = System.Convert.ToInt32(FileLen2Burn);
            this.UpdateStatus("Erasing Flash...");

            //This is the line that sends the command to erase memory on Blackfin.
            if (SendCommandPacket(cmdPkt) == -1)
            {
                return false;
            }
            // while waiting for erase, wait for ok from Blackfin
            var receiveDataBuff = new byte[10];

            Int32 BytesSent = 0;
            bool isEOF = false;
            Int32 TotalBytesSent = 0;
            int rdCount = 0;
            Int32 DataBuffNo = 0;

            // sendDataBuf -- once downlaoded, this is the packet sent to blackfin.
            var sendDataBuf = new byte[APP_BUF_SZ];

            //Begin download, write each packet to Blackfin.
            if ((bool)ldrFlag && bNewLoader)
            {
                this.UpdateStatus("Downloading loader...");

            }
            else if ((bool)ldrFlag)
            {
                this.UpdateStatus("Programming loader...");
            }
            else
            {
                this.UpdateStatus("Programming application...");
            }

            bool completed = false;

            // Each pass reads up to 512 bytes, sends one packet, then blocks for a reply of up to
            // 10 bytes before the next read, so the device paces the transfer.
            while (!isEOF)
            {
                if (completed)
                {
                    // COMP message received, exit download
                    break;
                }
                rdCount = reader.Read(sendDataBuf, 0, APP_BUF_SZ);
                TotalBytesSent = TotalBytesSent + rdCount;
                DataBuffNo = DataBuffNo + TotalBytesSent / APP_BUF_SZ;

                // For a 1300-byte image the reads return 512, 512 and 276, and the short third
                // read marks the last packet. For exactly 1024 bytes the second read reaches the
                // announced length, so no empty third read happens.
                if ((rdCount < APP_BUF_SZ) || (TotalBytesSent == FileLen2Burn))
                {
                    isEOF = true;
                }
                try
                {
                    // Sends the whole 512-byte buffer, not just rdCount bytes, so a short final
                    // read goes out followed by bytes left over from the previous packet.
                    BytesSent = tcpSocket.Send(sendDataBuf, sendDataBuf.Length, SocketFlags.None);
                }
                catch (Exception ex)
                {
                    this.UpdateStatus("Failed loading the firmware update into the unit. Check the connection with the unit and the file and try again.");
                    PmmDriverLogger.LogError("BlackfinDownloaderLite:DoExecuteDownload(): Exception sending data buffer number " + DataBuffNo + ". Shutting down and closing TCP socket.", ex);
                    tcpSocket.Shutdown(SocketShutdown.Both);
                    tcpSocket.Close();
                    // to avoid buggy blackfin.
                    return false;
                }
                try
                {
                    // Uses the 30-second ReceiveTimeout that SendCommandPacket set on this socket;
                    // a timeout arrives as the SocketException handled below.
                    tcpSocket.Receive(receiveDataBuff, receiveDataBuff.Length, SocketFlags.None);
                    string rcv_message = System.Text.Encoding.ASCII.GetString(receiveDataBuff);

                    // Progress grows by bytes sent and is capped at the image length. For the
                    // 1300-byte example it starts at 11 from the command, then becomes 523, 1035,
                    // and finally 1547, which is capped to 1300.
                    int progress = this.ProgressBarData + BytesSent;

                    this.ProgressBarData = progress > TotalBurnSz4Erase ? TotalBurnSz4Erase : progress;
                                        
                    this.UpdateProgress(this.ProgressBarData, TotalBurnSz4Erase);

                    // The completion token can arrive before the last packet; progress is then
                    // forced to the maximum and the remaining data is not sent.
                    if (rcv_message.Contains("COMP;"))
                    {
                        completed = true;
                        ProgressBarData = TotalBurnSz4Erase;
                        UpdateProgress(ProgressBarData, TotalBurnSz4Erase);
                        // To avoid buggy blackfin.
                        break;
                    }
                }
                catch (SocketException ex)
                {
                    this.UpdateStatus("Lost connection to the unit. Check the unit's connection and try again.");
                    PmmDriverLogger.LogError("BlackfinDownloaderLite:DoExecuteDownload(): SocketException: Received timeout on data packet number " + DataBuffNo + ". Shutting down and closing TCP socket.", ex);
                    tcpSocket.Shutdown(SocketShutdown.Both);
                    tcpSocket.Close();

                    // to avoid buggy blackfin.
                    return false;
                }
                catch (Exception ex)
                {
                    this.UpdateStatus("Failed updating the unit's firmware. Try again.");
                    PmmDriverLogger.LogError("BlackfinDownloaderLite:DoExecuteDownload(): Exception receiving data response number " + Convert.ToString(DataBuffNo) + ". Shutting down and closing TCP socket.", ex);
                    tcpSocket.Shutdown(SocketShutdown.Both);
                    tcpSocket.Close();
                    // to avoid buggy blackfin.
                    return false;
                }

            }

            this.UpdateStatus("Download Complete...");

            //close the file
            file.Close();

            //wait for program complete response
            if (!(bool)ldrFlag && !completed)
            {
                while (!completed)
                {
                    try
                    {
                        tcpSocket.Receive(receiveDataBuff, receiveDataBuff.Length, SocketFlags.None);
                        string rcv_message = System.Text.Encoding.ASCII.GetString(receiveDataBuff);

                        if (rcv_message.Contains("COMP;"))
                            completed = true;

                    }
                    catch (SocketException ex)
                    {
                        this.UpdateStatus("Received timeout on Program Complete response.");
                        PmmDriverLogger.LogError("BlackfinDownloaderLite:DoExecuteDownload(): SocketException: Received timeout on Program Complete response. Shutting down and closing TCP socket.", ex);
                        tcpSocket.Shutdown(SocketShutdown.Both);
                        tcpSocket.Close();
                        // to avoid buggy blackfin.
                        return false;
                    }
                    catch (Exception ex)
                    {
                        PmmDriverLogger.LogError("BlackfinDownloaderLite:DoExecuteDownload(): Exception receiving Program Complete response. Shutting down and closing TCP socket.", ex);
                        tcpSocket.Shutdown(SocketShutdown.Both);
                        tcpSocket.Close();
                        // to avoid buggy blackfin.
                        return false;
                    }
                }
            }
            if ((bool)ldrFlag && this.bNewLoader)
            {
                this.UpdateStatus("Download Complete");
            }
            else
            {
                this.UpdateStatus("Programming Complete");
            }

            // Both sleeps are fixed one-second waits; the device is not polled, so "Reboot
            // finished" is posted after the delay whether or not the device has restarted.
            System.Threading.Thread.Sleep(1000);
            this.CloseSockets();

            if ((bool)ldrFlag && this.bNewLoader)
            {
                this.UpdateStatus("Programming Loader and Waiting for Reboot.......");
            }
            else
            {
                this.UpdateStatus("Waiting for Reboot.......");
            }
            System.Threading.Thread.Sleep(1000);
            this.UpdateStatus("Reboot finished...");

            return true;
        }

        /// <summary>
        /// Sends a command and reads one reply of up to 200 bytes into StatusData. The 30-second
        /// receive timeout set here stays on the socket for the packet loop that follows. Returns
        /// -1 with the socket closed on a send failure, a timeout, an "ERROR" reply or an
        /// unexpected exception, and returns 0 otherwise.
        /// </summary>
        private int SendCommandPacket(byte[] cmd)
        {
            int Sent = 0;
            try
            {                
                Sent = tcpSocket.Send(cmd, cmd.Length, SocketFlags.None);
            }
            catch (Exception ex)
            {
                PmmDriverLogger.LogError("BlackfinDownloaderLite:SendCommandPacket(): Failed sending command packet. Shutting down and closing TCP socket.", ex);
                tcpSocket.Shutdown(SocketShutdown.Both);
                tcpSocket.Close();
                return -1;
            }

            byte[] receiveData = new byte[200];
            int timeout = 30 * 1000;//30 seconds
            tcpSocket.ReceiveTimeout = timeout;
            // Starts as Fault so only a reported TimedOut takes the timeout branches.
            SocketError err = SocketError.Fault;
            try
            {
                tcpSocket.Receive(receiveData, 0, receiveData.Length, SocketFlags.None, out err);
                // Decodes the whole 200-byte buffer, so trailing zero bytes become part of the
                // status text.
                string buf = Encoding.ASCII.GetString(receiveData);
                StatusData = buf;
                if (err == SocketError.TimedOut)
                {
                    StatusData = "Received timeout on command packet: " + err.ToString();
                    tcpSocket.Shutdown(SocketShutdown.Both);
                    tcpSocket.Close();

                    return -1;
                }

                if (buf.Contains(BlackfinDownloaderLite.OK))
                {
                    // On OK, the command's byte count becomes the starting progress value that
                    // DoExecuteDownload adds to.
                    ProgressBarData = Sent;
                }

                // Checked after OK, so a reply containing both tokens still fails.
                if (buf.Contains(BlackfinDownloaderLite.ERROR))
                {
                    StatusData = buf;
                    tcpSocket.Shutdown(SocketShutdown.Both);
                    tcpSocket.Close();

                    return -1;
                }
            }
            catch (SocketException ex)
            {
                if (err == SocketError.TimedOut)
                {
                    StatusData = string.Format("Received timeout on command packet: {0}", ex.ErrorCode);
                    PmmDriverLogger.LogError("BlackfinDownloaderLite:SendCommandPacket(): Received timeout on command packet. Shutting down and closing TCP socket.", ex);
                    tcpSocket.Shutdown(SocketShutdown.Both);
                    tcpSocket.Close();

                    return -1;
                }
                else
                {
                    // Other socket errors are only logged, and the method falls through to return
                    // 0, so the download continues.
                    PmmDriverLogger.LogError("BlackfinDownloaderLite:SendCommandPacket(): Error occurred while sending command packet.", ex);
                }
            }
            catch (Exception ex) // General exceptions
            {
                PmmDriverLogger.LogError("BlackfinDownloaderLite:SendCommandPacket(): Failed sending command packet. Shutting down and closing TCP socket.", ex);
                tcpSocket.Shutdown(SocketShutdown.Both);
                tcpSocket.Close();
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Sets StatusData, which raises PropertyChanged, and then raises StatusMessageUpdater with
        /// the same text, so both binding listeners and event subscribers see each message.
        /// </summary>
        public void UpdateStatus(string Status)
        {
            this.StatusData = Status;
            this.StatusMessageUpdater?.Invoke(this, Status);
        }

        /// <summary>
        /// Convert.ToInt32 rounds half to even; for example, 523 of 1300 is 40.23 percent, reported
        /// as 40. A maxProgress of zero produces NaN or infinity, which makes Convert.ToInt32 throw
        /// OverflowException.
        /// </summary>
        public void UpdateProgress(int currentProgress, int maxProgress)
        {
            double progressAsPercent = ((double)currentProgress / (double)maxProgress) * 100.0;

            this.ProgressValueUpdater?.Invoke(this, Convert.ToInt32(progressAsPercent));
        }



        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local before the null check, so a subscriber removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
