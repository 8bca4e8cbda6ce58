// Stand-in for the instrument's measurements (see PmmSimulator.cs): each "RD;" reply is computed
// from synthetic signals, one per voltage and current channel, each with an RMS amplitude, a phase
// in degrees of lag, a frequency, a DC offset and harmonics. "SIG" and "BIS" set them, also from
// the command line (Program.cs). The configuration and action commands the driver sends change
// what the replies hold. The packet layout is written down in 004_PmmDriver/src/PmmReader.cs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Simulator
{
    public partial class PmmSimulator
    {
        #region Signal
        /// <summary>
        /// value(t) = Dc + √2·Amp·(cos(a) + Σ pct/100·cos(order·a)), a = 2π·Freq·t − Phase.
        /// </summary>
        class Signal
        {
            public double m_Amp;
            public double m_Phase;
            public double m_Freq;
            public double m_Dc;

            /// <summary>
            /// Harmonic order to its amplitude in percent of the fundamental.
            /// </summary>
            public Dictionary<int, double> m_Harmonics = new Dictionary<int, double>();

            public double Value(double t)
            {
                double a = 2 * Math.PI * m_Freq * t - m_Phase * Math.PI / 180;
                double sum = Math.Cos(a);
                foreach (KeyValuePair<int, double> harmonic in m_Harmonics)
                    sum += harmonic.Value / 100 * Math.Cos(harmonic.Key * a);
                return m_Dc + Math.Sqrt(2) * m_Amp * sum;
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// V1-V4 then I1-I4, the order of Config.GetChanCfg.
        /// </summary>
        Signal[] m_Signals = new Signal[8];
        bool[] m_BiLevels = new bool[2];

        int m_SampleCount = 250;
        int m_Decimation = 4;
        bool m_bTriggered;
        int m_RefChanNdx;
        int[] m_Ranges = new int[8];
        bool[] m_TimerEnabled = new bool[10];

        bool m_bAcOn = true;
        int m_PowRem = 87;
        int m_CbTemp = 35;
        int m_BatTemp = 28;
        int m_BatVol = 8100;

        /// <summary>
        /// Signal time; the timers count from m_TimerStart.
        /// </summary>
        Stopwatch m_Clock = Stopwatch.StartNew();
        double m_TimerStart;

        /// <summary>
        /// Amplitude extremes since the last RMM, for V1-V4, I1-I4, V12, V23, V31.
        /// </summary>
        double[] m_Min = new double[11];
        double[] m_Max = new double[11];

        const int CycleSamples = 720;
        #endregion

        #region Commands
        partial void RegisterMeasurementCommands()
        {
            // A three-phase 230 V, 5 A, 50 Hz load lagging 30°, V1 with 5 % third and I1 with
            // 10 % fifth harmonic; V4 and I4 carry nothing.
            for (int i = 0; i < 8; i++)
            {
                bool voltage = i < 4;
                m_Signals[i] = new Signal { m_Amp = i % 4 == 3 ? 0 : voltage ? 230 : 5, m_Phase = (i % 4) * 120 + (voltage ? 0 : 30), m_Freq = 50 };
            }
            m_Signals[0].m_Harmonics[3] = 5;
            m_Signals[4].m_Harmonics[5] = 10;
            ResetMinMax(null, null);

            m_Commands["RD"] = ReadMeasurements;
            m_Commands["SIG"] = SetSignal;
            m_Commands["BIS"] = (client, words) => { m_BiLevels[int.Parse(words[1])] = words[2] == "1"; return null; };
            m_Commands["SYS"] = (client, words) => { m_RefChanNdx = int.Parse(words[2]); return null; };
            m_Commands["CHAN"] = (client, words) => { m_Ranges[int.Parse(words[1])] = int.Parse(words[2]); return null; };
            m_Commands["BI"] = (client, words) => null;
            m_Commands["TMR"] = (client, words) => { m_TimerEnabled[int.Parse(words[1])] = words[2] == "1"; return null; };
            m_Commands["RTM"] = (client, words) => { m_TimerStart = m_Clock.Elapsed.TotalSeconds; return null; };
            m_Commands["RMM"] = ResetMinMax;
            m_Commands["TRG"] = (client, words) => { m_bTriggered = !m_bTriggered; return null; };
            m_Commands["SSR"] = (client, words) => { m_SampleCount = int.Parse(words[1]); m_Decimation = int.Parse(words[2]); return null; };
        }

        /// <summary>
        /// "SIG,&lt;channel 0-7&gt;,&lt;RMS&gt;,&lt;phase&gt;,&lt;freq&gt;,&lt;DC&gt;[,&lt;order&gt;,&lt;percent&gt;]...".
        /// </summary>
        string SetSignal(Socket client, string[] words)
        {
            double[] values = words.Skip(2).Select(w => double.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            Signal signal = new Signal { m_Amp = values[0], m_Phase = values[1], m_Freq = values[2], m_Dc = values[3] };
            for (int i = 4; i + 1 < values.Length; i += 2)
                signal.m_Harmonics[(int)values[i]] = values[i + 1];
            lock (m_Signals)
            {
                m_Signals[int.Parse(words[1])] = signal;
            }
            return null;
        }

        string ResetMinMax(Socket client, string[] words)
        {
            lock (m_Signals)
            {
                for (int i = 0; i < m_Min.Length; i++)
                {
                    m_Min[i] = double.MaxValue;
                    m_Max[i] = double.MinValue;
                }
            }
            return null;
        }

        /// <summary>
        /// One packet measured from the signals as they are now.
        /// </summary>
        string ReadMeasurements(Socket client, string[] words)
        {
            lock (m_Signals)
            {
                double t0 = m_Clock.Elapsed.TotalSeconds;
                StringBuilder packet = new StringBuilder("RD");
                Append(packet, m_bTriggered ? 1 : 0, m_BiLevels[0] ? 1 : 0, m_BiLevels[1] ? 1 : 0);
                for (int i = 0; i < m_TimerEnabled.Length; i++)
                    Append(packet, m_TimerEnabled[i] ? t0 - m_TimerStart : 0);
                Append(packet, m_bAcOn ? 1 : 0, m_PowRem, m_CbTemp, m_BatTemp, m_BatVol);

                // The eight inputs, then the line-to-line differences of V1-V3.
                List<Func<double, double>> inputs = m_Signals.Select(s => (Func<double, double>)s.Value).ToList();
                for (int i = 0; i < 3; i++)
                {
                    Signal a = m_Signals[i], b = m_Signals[(i + 1) % 3];
                    inputs.Add(t => a.Value(t) - b.Value(t));
                }
                Signal reference = m_Signals[m_RefChanNdx];
                double referencePhase = Measure(reference.Value, reference.m_Freq, t0)[1];
                for (int i = 0; i < inputs.Count; i++)
                {
                    Signal signal = m_Signals[i < 8 ? i : i - 8];
                    double[] m = Measure(inputs[i], signal.m_Freq, t0);
                    bool ac = m[0] > 1e-6 && signal.m_Freq > 0;
                    m_Min[i] = Math.Min(m_Min[i], m[0]);
                    m_Max[i] = Math.Max(m_Max[i], m[0]);
                    // Rounded as sent, so that it stays below 360.
                    double phase = Math.Round(m[1] - referencePhase, 4);
                    Append(packet, m[0], ac ? (phase % 360 + 360) % 360 : 0, ac ? signal.m_Freq : 0, m[2], m_Min[i], m_Max[i], m_Ranges[i < 8 ? i : i - 8]);
                }

                // Powers over one cycle: P = mean(v·i), Q = mean(v·i a quarter cycle later),
                // positive when the current lags.
                for (int k = 0; k < 4; k++)
                {
                    Signal v = m_Signals[k], c = m_Signals[k + 4];
                    double period = 1 / (v.m_Freq > 0 ? v.m_Freq : c.m_Freq > 0 ? c.m_Freq : 50);
                    double p = 0, q = 0, vv = 0, ii = 0;
                    for (int n = 0; n < CycleSamples; n++)
                    {
                        double t = t0 + period * n / CycleSamples;
                        double vt = v.Value(t), it = c.Value(t);
                        p += vt * it;
                        q += vt * c.Value(t + period / 4);
                        vv += vt * vt;
                        ii += it * it;
                    }
                    double s = Math.Sqrt(vv / CycleSamples) * Math.Sqrt(ii / CycleSamples);
                    Append(packet, p / CycleSamples, q / CycleSamples, s > 0 ? p / CycleSamples / s : 0, s);
                }

                Append(packet, m_SampleCount, m_Decimation);
                foreach (Signal signal in m_Signals)
                {
                    for (int n = 0; n < m_SampleCount; n++)
                        Append(packet, signal.Value(t0 + n * m_Decimation / 28800.0));
                }
                foreach (bool level in m_BiLevels)
                {
                    for (int n = 0; n < m_SampleCount; n++)
                        Append(packet, level ? 1 : 0);
                }
                return packet.Append(';').ToString();
            }
        }

        /// <summary>
        /// One cycle of x from t0: the AC RMS, the fundamental's phase in degrees of lag from t0,
        /// and the mean.
        /// </summary>
        static double[] Measure(Func<double, double> x, double freq, double t0)
        {
            double period = 1 / (freq > 0 ? freq : 50);
            double sum = 0, squares = 0, re = 0, im = 0;
            for (int n = 0; n < CycleSamples; n++)
            {
                double value = x(t0 + period * n / CycleSamples);
                double angle = 2 * Math.PI * n / CycleSamples;
                sum += value;
                squares += value * value;
                re += value * Math.Cos(angle);
                im += value * Math.Sin(angle);
            }
            double mean = sum / CycleSamples;
            return new[] { Math.Sqrt(Math.Max(0, squares / CycleSamples - mean * mean)), Math.Atan2(im, re) * 180 / Math.PI, mean };
        }

        static void Append(StringBuilder packet, params double[] values)
        {
            foreach (double value in values)
                packet.Append(',').Append(value.ToString("0.####", CultureInfo.InvariantCulture));
        }
        #endregion
    }
}
