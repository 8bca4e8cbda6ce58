/*
 * Holds the harmonics view state: which channel to analyse, the fundamental frequency, and
 * per-channel FFT results mapping frequency to value. The frequency comes either from the
 * reference channel or from a fixed list chosen through SelectedFreqNdx. CalSampleCntDec sizes a
 * capture window to cover between one and two cycles of that frequency.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PmmDriver
{
    public class HarmonicsData : System.ComponentModel.INotifyPropertyChanged
    {
        public IORV m_IorV;
        public int m_ChanNdx; // 0 <= m_ChanNdx < NOUTCHANNEL
        public double m_Frequency = 60;
        public bool m_UseRefChanFreq = true;

        //an extra element in this list is due to the RefChanFreq
        public string[] m_FrequencyList = { "Use Ref Chan Freq", "16.667 Hz", "25 Hz", "50 Hz", "60 Hz", "400 Hz" };

        /// <summary>
        /// Only the arrays are created; every dictionary slot stays null until code elsewhere
        /// assigns it.
        /// </summary>
        public Dictionary<double, double>[] m_V_FFT_Results = new Dictionary<double, double>[4];
        public Dictionary<double, double>[] m_I_FFT_Results = new Dictionary<double, double>[4];

        /// <summary>
        /// Index 0 matches the first list entry, "Use Ref Chan Freq", and leaves Frequency
        /// unchanged. Any other index n reads Pmm.SYSFREQ[n - 1], because the list has one extra
        /// leading entry.
        /// </summary>
        public int SelectedFreqNdx 
        { 
            get 
            { 
                return m_SelectedFreqNdx; 
            } 
            set
            {
                m_SelectedFreqNdx = value;
                if(m_SelectedFreqNdx == 0)
                {
                    m_UseRefChanFreq = true;
                }
                else
                {
                    m_UseRefChanFreq = false;
                    Frequency = Pmm.SYSFREQ[m_SelectedFreqNdx - 1];
                }
                OnPropertyChanged();
            }
        }

        public int m_SelectedFreqNdx;

        //frequencies of 9 Hz or less are replaced by 60 Hz
        public double Frequency
        { 
            get 
            { 
                return m_Frequency; 
            } 
            set 
            {
                // A value of 9 or less, including zero or a negative, becomes 60. For example, 5
                // is stored as 60 and 16.667 is kept.
                if (value <= 9)
                {
                    m_Frequency = 60;
                }
                else
                {
                    m_Frequency = value;
                }
                OnPropertyChanged();
            } 
        }

        /// <summary>
        /// Returns {SampleCount, Decimation}, adjusted so that Decimation * SampleCount spans at
        /// least one and at most two cycles. Example with SamplingRate 10000, frequency 60 and
        /// MinFreq 10: one cycle is 166.67 samples, and the cap is 1000. Starting from 200 samples
        /// at decimation 2 gives 400 / 166.67 = 2.4, so decimation drops to 1, giving 1.2, and the
        /// result is {200, 1}. Starting from 100 samples at decimation 1 grows the count to 167.
        /// </summary>
        public int[] CalSampleCntDec(int SampleCount, int Decimation, int SamplingRate, int MinFreq)
        {
            double NumSampleForFreq = (double)SamplingRate / m_Frequency; //figure out how many samples per cycle
            // This is integer division, so MinFreq 0 throws DivideByZeroException. A remainder is
            // dropped before the conversion to double.
            double NumSampHighestFreq = SamplingRate / MinFreq;   //figure out how many samples per cycle of lowest freq
            // Uses the shorter cycle, so a frequency below MinFreq is sized as if it were MinFreq.
            NumSampleForFreq = NumSampleForFreq > NumSampHighestFreq ? NumSampHighestFreq : NumSampleForFreq;
            while (Decimation * (double)SampleCount / NumSampleForFreq > 2)
            { // adjust for decimation
                // Decimation is lowered first. Samples are removed only once decimation has
                // reached 1.
                if (Decimation == 1)
                {
                    SampleCount = SampleCount - 1;
                }
                else
                {
                    Decimation = Decimation - 1;
                }
            }
            while (Decimation * SampleCount < NumSampleForFreq)
            {
                SampleCount = SampleCount + 1;
            }
            return new int[] { SampleCount, Decimation };
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
