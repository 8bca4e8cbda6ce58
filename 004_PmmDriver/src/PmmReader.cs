using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using PmmDriver.Logging;

namespace PmmDriver
{
    /// <summary>
    /// The readings part of Pmm: a background reader that polls the instrument for measurement
    /// packets on the command connection opened by Open, and the commands that send the
    /// configuration and the actions.
    /// </summary>
    public partial class Pmm
    {
        #region Protocol
        // Everything is ASCII on the command connection, ','-separated and ';'-terminated. Numbers
        // use '.' as the decimal point, flags are 0 or 1, enums are sent as their numbers.
        //
        // Configuration (no reply), sent by SendConfig:
        //   SYS,<MEAS_DISP_MODE>,<ref chan 0-7>,<pretrigger samples>;
        //   CHAN,<n 0-7: V1-V4 then I1-I4, as Config.GetChanCfg>,<range>,<ModeEnum>,<integration
        //       cycles>,<VT/CT ratio>,<external scale>,<external CT>,<low-pass filter>,<trigger
        //       less than>,<trigger level>,<analog zero threshold>,<same for CT>,<analog debounce
        //       ms>,<DC integration samples>,<DC integration seconds>;
        //   BI,<n 0-1>,<mode>,<threshold>,<debounce ms>,<BiCaptureMode>,<buzzer on>;
        //   TMR,<n 0-9>,<enabled>,<TMODE>,<start TSTART>,<start source>,<stop TSTART>,<stop source>;
        // Actions (no reply): RTM; resets the timers, RMM; the min/max, TRG; toggles the trigger,
        //   SSR,<sample count>,<decimation>; sets the waveform capture.
        // Measurement: RD; is answered with one packet
        //   RD,<triggered>,<BI1>,<BI2>,<10 timers in s>,<AC on>,<power remaining %>,<board temp>,
        //   <battery temp>,<battery voltage>,
        //   then for V1-V4, I1-I4 and the line-to-line V12, V23, V31 each
        //   <RMS amp>,<phase>,<freq Hz>,<DC>,<min amp>,<max amp>,<range>,
        //   then for channels 1-4 each <watts>,<vars>,<power factor>,<VA>,
        //   then <sample count>,<decimation>, and that many samples of V1-V4, I1-I4, BI1, BI2 in turn
        //   (BI samples 0 or 1), sampled at 28.8 kHz / decimation;
        // Phases are degrees of lag from the reference channel, 0 to below 360 (ThreeSixtyLag); a
        // channel with no AC signal has phase and frequency 0. Min and max are the extremes of the
        // amplitude since the last RMM.
        #endregion

        #region Variables
        /// <summary>
        /// Raised on the reader thread after each packet has been applied.
        /// </summary>
        public event EventHandler DataUpdated;

        /// <summary>
        /// Milliseconds between two measurement requests.
        /// </summary>
        public int m_ReaderIntervalMs = 200;

        /// <summary>
        /// The waveform capture of the last packet; the harmonics are computed with these.
        /// </summary>
        public int m_WaveformSamples;
        public int m_WaveformDecimation = 1;

        Thread m_ReaderThread;
        ManualResetEvent m_StopReader = new ManualResetEvent(false);

        /// <summary>
        /// Keeps a request and its reply together when commands come from other threads.
        /// </summary>
        readonly object m_SockLock = new object();
        string m_Pending = "";
        #endregion

        #region Reader
        public void StartReader()
        {
            StopReader();
            m_StopReader.Reset();
            m_ReaderThread = new Thread(ReadPackets) { IsBackground = true, Name = "PmmReader" };
            m_ReaderThread.Start();
        }

        public void StopReader()
        {
            if (m_ReaderThread == null)
                return;
            m_StopReader.Set();
            m_ReaderThread.Join();
            m_ReaderThread = null;
            m_Cfg.m_bConnectedRTS = false;
        }

        void ReadPackets()
        {
            do
            {
                string packet;
                lock (m_SockLock)
                {
                    Write("RD;");
                    packet = ReadReply();
                }
                m_Cfg.m_bConnectedRTS = packet != null;
                if (packet == null)
                {
                    m_Cfg.m_RtsTimeoutCount++;
                    continue;
                }
                try
                {
                    ApplyPacket(packet.Split(','));
                    DataUpdated?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    PmmDriverLogger.LogDriverError("Pmm:ReadPackets(): Error occurred while applying a measurement packet.", ex);
                }
            } while (!m_StopReader.WaitOne(m_ReaderIntervalMs));
        }

        /// <summary>
        /// The text up to the next ';', or null when none arrives within m_ReplyTimeoutMs. What
        /// follows the ';' is kept for the next call.
        /// </summary>
        string ReadReply()
        {
            StringBuilder reply = new StringBuilder(m_Pending);
            byte[] buffer = new byte[65536];
            int end;
            try
            {
                m_Sock.ReceiveTimeout = m_ReplyTimeoutMs;
                while ((end = reply.ToString().IndexOf(';')) < 0)
                {
                    int count = m_Sock.Receive(buffer);
                    if (count == 0)
                        return null;
                    reply.Append(Encoding.ASCII.GetString(buffer, 0, count));
                }
            }
            catch (Exception ex)
            {
                m_Pending = reply.ToString();
                PmmDriverLogger.LogDriverError("Pmm:ReadReply(): No measurement packet received.", ex);
                return null;
            }
            m_Pending = reply.ToString(end + 1, reply.Length - end - 1);
            return reply.ToString(0, end);
        }

        void ApplyPacket(string[] words)
        {
            int n = 1;
            m_Cfg.m_bIsTriggered = words[n++] == "1";
            for (int i = 0; i < m_bBiState.Length; i++)
                m_bBiState[i] = words[n++] == "1";
            for (int i = 0; i < m_TimerSecs.Length; i++)
                m_TimerSecs[i] = Number(words[n++]);
            m_Battery.m_bAcOn = words[n++] == "1";
            m_Battery.m_PowRem = int.Parse(words[n++]);
            m_Battery.m_CbTemp = int.Parse(words[n++]);
            m_Battery.m_BatTemp = int.Parse(words[n++]);
            m_Battery.m_BatVol = int.Parse(words[n++]);
            foreach (Vector vector in m_VVectors.Concat(m_IVectors).Concat(m_LLVectors))
            {
                vector.m_Amp = Number(words[n++]);
                vector.m_Phase = Number(words[n++]);
                vector.m_Freq = Number(words[n++]);
                vector.m_Dc = Number(words[n++]);
                vector.m_Min = Number(words[n++]);
                vector.m_Max = Number(words[n++]);
                vector.m_Range = int.Parse(words[n++]);
            }
            for (int i = 0; i < 4; i++)
            {
                m_Watts[i] = Number(words[n++]);
                m_Vars[i] = Number(words[n++]);
                m_Pf[i] = Number(words[n++]);
                m_VAs[i] = Number(words[n++]);
            }
            int samples = int.Parse(words[n++]);
            int decimation = int.Parse(words[n++]);
            // A new instance, so that a reader of the previous one never sees a list change.
            WaveformData waveforms = new WaveformData();
            foreach (List<double> waveform in waveforms.m_V.Concat(waveforms.m_I).Concat(waveforms.m_BI))
            {
                for (int i = 0; i < samples; i++)
                    waveform.Add(Number(words[n++]));
            }
            m_WaveformData = waveforms;
            m_WaveformSamples = samples;
            m_WaveformDecimation = decimation;

            // Line-to-line phases are shown from the reference channel's line-to-line vector.
            m_Cfg.m_RefLLoffsetPhase = IsPhaseToPhaseMode() && m_Cfg.m_RefChanNdx < 3 ? m_LLVectors[m_Cfg.m_RefChanNdx].m_Phase : 0;

            if (m_HarmonicsData.m_UseRefChanFreq)
                m_HarmonicsData.Frequency = CalculateDetectedFrequency();
            // V1-V4, then I1-I4.
            for (int i = 0; i < 8; i++)
            {
                m_HarmonicsData.m_IorV = i < 4 ? IORV.V : IORV.I;
                m_HarmonicsData.m_ChanNdx = i % 4;
                FFT.GetFFT(ref m_WaveformData, ref m_HarmonicsData, m_WaveformSamples, m_WaveformDecimation);
            }
            m_UpdateCount++;
        }

        static double Number(string word)
        {
            return double.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The reference channel's frequency, or when it has no signal the first channel's that
        /// has one; 0 when none has.
        /// </summary>
        public double CalculateDetectedFrequency()
        {
            Vector reference = m_Cfg.m_RefChanNdx < 4 ? m_VVectors[m_Cfg.m_RefChanNdx] : m_IVectors[m_Cfg.m_RefChanNdx - 4];
            if (reference.m_Freq > 0)
                return reference.m_Freq;
            return m_VVectors.Concat(m_IVectors).Select(v => v.m_Freq).FirstOrDefault(f => f > 0);
        }
        #endregion

        #region Commands
        /// <summary>
        /// Sends the whole of m_Cfg: display mode, reference channel and pretrigger, then every
        /// channel, binary input and timer.
        /// </summary>
        public void SendConfig()
        {
            SendCommand("SYS", (int)m_Cfg.m_MeasDispMode, m_Cfg.m_RefChanNdx, m_Cfg.m_PretriggerSamples);
            for (int i = 0; i < 8; i++)
            {
                ChanConfig c = m_Cfg.GetChanCfg(i);
                SendCommand("CHAN", i, c.m_Range, (int)c.m_Mode, c.m_IntegrationCycles, c.m_VtCtRatio, c.m_ExternalScale, c.m_bExternalCt,
                    c.m_bLowPassFilterOn, c.m_bTriggerLessThan, c.m_TriggerLevel, c.m_AnalogZeroThreshold, c.m_AnalogZeroThresholdCT,
                    c.m_AnalogDebounceMs, c.m_DcIntegrationSamples, c.m_DcIntegrationSeconds);
            }
            for (int i = 0; i < m_Cfg.m_Bi.Length; i++)
            {
                BinaryInputCfg b = m_Cfg.m_Bi[i];
                SendCommand("BI", i, b.m_Mode ?? "", b.m_Threshold, b.m_DebounceMs, (int)b.m_TrigCaptureMode, b.m_bBuzzerOn);
            }
            for (int i = 0; i < m_Cfg.m_TimerCfg.Length; i++)
            {
                TimerCfg t = m_Cfg.m_TimerCfg[i];
                SendCommand("TMR", i, t.m_bEnabled, (int)t.m_Mode, (int)t.m_StartMode, t.m_StartSrc, (int)t.m_StopMode, t.m_StopSrc);
            }
        }

        public void ResetTimers()
        {
            SendCommand("RTM");
        }

        /// <summary>
        /// Clears the min/max here at once and on the instrument, which sends them from now on.
        /// </summary>
        public void ResetMinMax()
        {
            foreach (Vector vector in m_VVectors.Concat(m_IVectors).Concat(m_LLVectors))
                vector.ClearMinMax();
            SendCommand("RMM");
        }

        public void ToggleTrigger()
        {
            SendCommand("TRG");
        }

        /// <summary>
        /// Waveforms of count samples at 28.8 kHz / decimation from the next packet on.
        /// </summary>
        public void SetSampleRate(int count, int decimation)
        {
            SendCommand("SSR", count, decimation);
        }

        /// <summary>
        /// Writes the command word and its arguments, ','-separated and ';'-terminated.
        /// </summary>
        void SendCommand(string command, params object[] args)
        {
            StringBuilder cmd = new StringBuilder(command);
            foreach (object arg in args)
                cmd.Append(',').Append(arg is bool ? ((bool)arg ? "1" : "0") : Convert.ToString(arg, CultureInfo.InvariantCulture));
            lock (m_SockLock)
            {
                Write(cmd.Append(';').ToString());
                m_Cfg.m_CommandsCounters++;
            }
        }
        #endregion
    }
}
