/*
 * Exposes a Pmm meter's live readings to COM clients as plain properties and methods: four
 * channels (0 to 3) of voltage and current vectors, power values and timers. The constructor
 * stores the meter in the static m_Pmm, and VbPower and VbVector read their values from it. A
 * PmmInterfaceObj must therefore be built before the wrappers are used, and building another one
 * switches the meter for every VbPower. Values are read from the meter on each call, not cached.
 * Phases are converted from the ThreeSixtyLag convention into the configured convention at read
 * time.
 */
namespace PMM2.WPF.Views.CustomUserForms
{
    using PmmDriver;
    using System.Linq;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public class PmmInterfaceObj
    {
        public static Pmm m_Pmm;

        private App _App = System.Windows.Application.Current as App;

        /// <summary>
        /// Each read adds 0.01. Starting from 0.9, reads give 0.91, 0.92 and so on until the sum
        /// passes 1.02, then drop to 0.98, so later reads cycle between about 0.98 and 1.02.
        /// </summary>
        private double _movement = 0.9;
        private double movement
        {
            get
            {
                _movement += 0.01;
                if (_movement > 1.02)
                {
                    _movement = .98;
                }
                return _movement;
            }
        }

        /// <summary>
        /// V1 to V4 and I1 to I4 return the wrappers at positions 0 to 3 of the lists filled in the
        /// constructor.
        /// </summary>
        public object V1 => m_VVectors[0];
        public object V2 => m_VVectors[1];
        public object V3 => m_VVectors[2];
        public object V4 => m_VVectors[3];

        public object I1 => m_IVectors[0];
        public object I2 => m_IVectors[1];
        public object I3 => m_IVectors[2];
        public object I4 => m_IVectors[3];

        public System.Collections.Generic.List<VbPower> m_Powers = new System.Collections.Generic.List<VbPower>();

        public System.Collections.Generic.List<VbVector> m_IVectors = new System.Collections.Generic.List<VbVector>();

        public System.Collections.Generic.List<VbVector> m_VVectors = new System.Collections.Generic.List<VbVector>();

        public PmmInterfaceObj(Pmm pmm)
        {
            // m_Pmm must be set before the wrappers are created, because VbVector copies the
            // static meter when it is built.
            m_Pmm = pmm;
            for (var i = 0; i < 4; i++)
            {
                m_Powers.Add(new VbPower(i));
                m_IVectors.Add(new VbVector(false, i));
                m_VVectors.Add(new VbVector(true, i));
            }
        }

        public double Timer(int Ndx)
        {
            // An index outside the meter's timer list returns 99.99 instead of throwing.
            if(Ndx < 0 || Ndx>= m_Pmm.m_TimerSecs.Count()) { return 99.99; }
            return m_Pmm.m_TimerSecs[Ndx];
        }

        public object Power(int Ndx)
        {
            // An out-of-range index returns an empty string, which the object return type allows.
            if (Ndx < 0 || Ndx > 3) { return ""; }
            return m_Powers[Ndx];
        }

        public void ResetTimers()
        {
            m_Pmm.ResetTimers();
        }

        public string TimerWithUnit(int Ndx)
        {
            var value = Timer(Ndx);
            // For example, 0.0123 gives "12.3 ms", 5 gives "5.000 s", 250 gives "250.0 s", and the
            // 99.99 from a bad index gives "99.990 s".
            if (value < 1)
            {
                return (value*1000).ToString("F1") + " ms";
            }
            else if (value > 100)
            {
                return (value).ToString("F1") + " s";
            }
            
            return (value).ToString("F3") + " s";
        }

        /// <summary>
        /// These ratio properties always read 1, and their setters ignore what is assigned.
        /// </summary>
        public double Ptr { get => 1; set { } }
        public double Ctr { get => 1; set { } }
        public double Ptr4 { get => 1; set { } }
        public double Ctr4 { get => 1; set { } }

        public double V(int Ndx)
        {
            return GetIV(true, Ndx);
        }
        public double VPhase(int Ndx)
        {
            return GetIVPhase(true, Ndx);
        }
        public double I(int Ndx)
        {
            return GetIV(false, Ndx);
        }
        public double IPhase(int Ndx)
        {
            return GetIVPhase(false, Ndx);
        }

        public string VPair(int Ndx)
        {
            // For example, 230 V at 120 degrees gives "230.0V  @ 120.0º".
            return V(Ndx).ToString("F1") + "V  @ " + VPhase(Ndx).ToString("F1") + "º";
        }
        public string IPair(int Ndx)
        {
            return I(Ndx).ToString("F2") + "A  @ " + IPhase(Ndx).ToString("F1") + "º";
        }

        private double GetIV(bool bVoltage, int Ndx)
        {
            // Unlike Timer and Power, there is no index check here; the meter's vector collections
            // are indexed directly.
            return bVoltage ? m_Pmm.m_VVectors[Ndx].m_Amp : m_Pmm.m_IVectors[Ndx].m_Amp;
        }
        private double GetIVPhase(bool bVoltage, int Ndx)
        {
            // The configured convention is read on every call, so a change to the setting applies
            // to the next reading.
            return bVoltage ? Classes.Settings.PhaseConfigSettings.TranslatePhase(Classes.Settings.PhaseConfigSettings.PhaseConvention.ThreeSixtyLag, _App.CommonCollections.ConfigSettings.PhaseConfig.Convention, m_Pmm.m_VVectors[Ndx].m_Phase) : Classes.Settings.PhaseConfigSettings.TranslatePhase(Classes.Settings.PhaseConfigSettings.PhaseConvention.ThreeSixtyLag, _App.CommonCollections.ConfigSettings.PhaseConfig.Convention, m_Pmm.m_IVectors[Ndx].m_Phase);
        }
    }

    [ComVisible(true)]
    public class VbPower
    {
        /// <summary>
        /// The channel index is fixed at construction, but the meter is looked up through the
        /// static field on each read, so this follows the latest PmmInterfaceObj.
        /// </summary>
        private int Ndx;

        public VbPower(int ndx)
        {
            Ndx = ndx;
        }

        public double Watts => PmmInterfaceObj.m_Pmm.m_Watts[Ndx];
        public double Vars => PmmInterfaceObj.m_Pmm.m_Vars[Ndx];
        /// <summary>
        /// Apparent power is the product of the two amplitudes. For example, 230 V × 5 A gives 1150
        /// VA, so KVA is 1.15.
        /// </summary>
        public double Va => PmmInterfaceObj.m_Pmm.m_IVectors[Ndx].m_Amp * PmmInterfaceObj.m_Pmm.m_VVectors[Ndx].m_Amp;
        public double KW => Watts / 1_000;
        public double KVAR => Vars / 1_000;
        public double KVA => Va / 1_000;
    }

    [ComVisible(true)]
    public class VbVector
    {
        private App _App = System.Windows.Application.Current as App;

        /// <summary>
        /// Both this initializer and the constructor copy the static meter, so a vector keeps the
        /// meter that was current when it was built.
        /// </summary>
        private Pmm m_Pmm = PmmInterfaceObj.m_Pmm;

        private bool bVoltage;

        private int Ndx;

        /// <summary>
        /// The choice between the voltage and current vector is made on every access.
        /// </summary>
        private Vector Iv => bVoltage ? m_Pmm.m_VVectors[Ndx] : m_Pmm.m_IVectors[Ndx];

        public double Amp => Iv.m_Amp;
        public double Phase { get => Classes.Settings.PhaseConfigSettings.TranslatePhase(Classes.Settings.PhaseConfigSettings.PhaseConvention.ThreeSixtyLag, _App.CommonCollections.ConfigSettings.PhaseConfig.Convention, Iv.m_Phase); }
        public double Freq => Iv.m_Freq;

        /// <summary>
        /// The RMS of harmonic order HarmNdx (0 is DC) in the reader's last FFT of this channel; 0
        /// before the first FFT and past the last order.
        /// </summary>
        public double Harmonic(int HarmNdx)
        {
            // Harmonics are read from PmmDriver.g.m_Pmm, not from the stored m_Pmm.
            var results = bVoltage ? PmmDriver.g.m_Pmm.m_HarmonicsData.m_V_FFT_Results[Ndx] : PmmDriver.g.m_Pmm.m_HarmonicsData.m_I_FFT_Results[Ndx];
            if (results == null || HarmNdx < 0 || HarmNdx >= results.Count) { return 0; }
            // The entries are sorted by key on every call, and HarmNdx picks a position in that
            // order. It equals the harmonic order only when the keys run consecutively from 0.
            return results.OrderBy(fftPair => fftPair.Key).ElementAt(HarmNdx).Value;
        }

        public VbVector(bool IsVoltage, int ndx)
        {
            m_Pmm = PmmInterfaceObj.m_Pmm;
            Ndx = ndx;
            bVoltage = IsVoltage;
        }
    }
}
