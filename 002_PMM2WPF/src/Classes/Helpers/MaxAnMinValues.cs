/*
 * Tracks running maxima and minima of per-channel amplitudes for four voltage and four current
 * channels, A, B, C and N, across successive MeterData samples. SetValues feeds each sample into
 * write-only properties whose setters keep the larger or smaller of the stored and the new value.
 * The matching *_String properties are the only way to read the results, and they show NoData
 * until a channel has received a value. The class has no reset, so values last for the life of the
 * instance and a new window of extremes needs a new instance.
 */
using PMM2.WPF.MeterDataModel;

using System;

using static PMM2.WPF.LocalizationResources.AppResources;

namespace PMM2.WPF.Classes.Helpers
{
    class MaxAnMinValues
    {
        /// <summary>
        /// Null means no sample yet; the setter seeds it with the first value it receives.
        /// </summary>
        private double? _MaxVA = null;
        /// <summary>
        /// Formatted running maximum of voltage channel A, or the NoData text before the first
        /// value.
        /// </summary>
        public String MaxVA_String => _MaxVA == null ? NoData : FormatMax(_MaxVA);
        public double? MaxVA
        {
            // A lifted comparison with null is false, so while _MaxVA is null the first branch
            // fails and the second seeds it, and a null input never replaces a stored number.
            // Example: 230.1, then 229.8, then 231.4 leaves 230.1, 230.1, 231.4.
            set
            {
                if (value > _MaxVA)
                    _MaxVA = value;
                else if (_MaxVA == null)
                    _MaxVA = value;
            }
        }

        /// <summary>
        /// Same running-maximum rule for voltage channel B, fed from VoltageChannelData[1].
        /// </summary>
        private double? _MaxVB = null;
        public String MaxVB_String => _MaxVB == null ? NoData : FormatMax(_MaxVB);
        public double? MaxVB
        {
            set
            {
                if (value > _MaxVB)
                    _MaxVB = value;
                else if (_MaxVB == null)
                    _MaxVB = value;
            }
        }

        /// <summary>
        /// Same rule for voltage channel C, fed from index 2.
        /// </summary>
        private double? _MaxVC = null;
        public String MaxVC_String => _MaxVC == null ? NoData : FormatMax(_MaxVC);
        public double? MaxVC
        {
            set
            {
                if (value > _MaxVC)
                    _MaxVC = value;
                else if (_MaxVC == null)
                    _MaxVC = value;
            }
        }

        /// <summary>
        /// Same rule for voltage channel N, fed from index 3.
        /// </summary>
        private double? _MaxVN = null;
        public String MaxVN_String => _MaxVN == null ? NoData : FormatMax(_MaxVN);
        public double? MaxVN
        {
            set
            {
                if (value > _MaxVN)
                    _MaxVN = value;
                else if (_MaxVN == null)
                    _MaxVN = value;
            }
        }

        /// <summary>
        /// Running maximum for current channel A, fed from CurrentChannelData[0], with the same
        /// seeding rule as the voltage maxima.
        /// </summary>
        private double? _MaxIA = null;
        public String MaxIA_String => _MaxIA == null ? NoData : FormatMax(_MaxIA);
        public double? MaxIA
        {
            set
            {
                if (value > _MaxIA)
                    _MaxIA = value;
                else if (_MaxIA == null)
                    _MaxIA = value;
            }
        }

        /// <summary>
        /// Current channel B, index 1.
        /// </summary>
        private double? _MaxIB = null;
        public String MaxIB_String => _MaxIB == null ? NoData : FormatMax(_MaxIB);
        public double? MaxIB
        {
            set
            {
                if (value > _MaxIB)
                    _MaxIB = value;
                else if (_MaxIB == null)
                    _MaxIB = value;
            }
        }

        /// <summary>
        /// Current channel C, index 2.
        /// </summary>
        private double? _MaxIC = null;
        public String MaxIC_String => _MaxIC == null ? NoData : FormatMax(_MaxIC);
        public double? MaxIC
        {
            set
            {
                if (value > _MaxIC)
                    _MaxIC = value;
                else if (_MaxIC == null)
                    _MaxIC = value;
            }
        }

        /// <summary>
        /// Current channel N, index 3.
        /// </summary>
        private double? _MaxIN = null;
        public String MaxIN_String => _MaxIN == null ? NoData : FormatMax(_MaxIN);
        public double? MaxIN
        {
            set
            {
                if (value > _MaxIN)
                    _MaxIN = value;
                else if (_MaxIN == null)
                    _MaxIN = value;
            }
        }


        /// <summary>
        /// Mirror of the maxima that keeps the smaller value, seeded by the first value received:
        /// 229.8, then 228.9, then 230.5 leaves 229.8, 228.9, 228.9.
        /// </summary>
        private double? _MinVA = null;
        public String MinVA_String => _MinVA == null ? NoData : FormatMin(_MinVA);
        public double? MinVA
        {
            set
            {
                if (value < _MinVA)
                    _MinVA = value;
                else if (_MinVA == null)
                    _MinVA = value;
            }
        }

        /// <summary>
        /// Voltage channel B minimum, index 1.
        /// </summary>
        private double? _MinVB = null;
        public String MinVB_String => _MinVB == null ? NoData : FormatMin(_MinVB);
        public double? MinVB
        {
            set
            {
                if (value < _MinVB)
                    _MinVB = value;
                else if (_MinVB == null)
                    _MinVB = value;
            }
        }

        /// <summary>
        /// Voltage channel C minimum, index 2.
        /// </summary>
        private double? _MinVC = null;
        public String MinVC_String => _MinVC == null ? NoData : FormatMin(_MinVC);
        public double? MinVC
        {
            set
            {
                if (value < _MinVC)
                    _MinVC = value;
                else if (_MinVC == null)
                    _MinVC = value;
            }
        }

        /// <summary>
        /// Voltage channel N minimum, index 3.
        /// </summary>
        private double? _MinVN = null;
        public String MinVN_String => _MinVN == null ? NoData : FormatMin(_MinVN);
        public double? MinVN
        {
            set
            {
                if (value < _MinVN)
                    _MinVN = value;
                else if (_MinVN == null)
                    _MinVN = value;
            }
        }

        /// <summary>
        /// Running minimum for current channel A, fed from CurrentChannelData[0] with the same
        /// rule.
        /// </summary>
        private double? _MinIA = null;
        public String MinIA_String => _MinIA == null ? NoData : FormatMin(_MinIA);
        public double? MinIA
        {
            set
            {
                if (value < _MinIA)
                    _MinIA = value;
                else if (_MinIA == null)
                    _MinIA = value;
            }
        }

        /// <summary>
        /// Current channel B minimum, index 1.
        /// </summary>
        private double? _MinIB = null;
        public String MinIB_String => _MinIB == null ? NoData : FormatMin(_MinIB);
        public double? MinIB
        {
            set
            {
                if (value < _MinIB)
                    _MinIB = value;
                else if (_MinIB == null)
                    _MinIB = value;
            }
        }

        /// <summary>
        /// Current channel C minimum, index 2.
        /// </summary>
        private double? _MinIC = null;
        public String MinIC_String => _MinIC == null ? NoData : FormatMin(_MinIC);
        public double? MinIC
        {
            set
            {
                if (value < _MinIC)
                    _MinIC = value;
                else if (_MinIC == null)
                    _MinIC = value;
            }
        }

        /// <summary>
        /// Current channel N minimum, index 3.
        /// </summary>
        private double? _MinIN = null;
        public String MinIN_String => _MinIN == null ? NoData : FormatMin(_MinIN);
        public double? MinIN
        {
            set
            {
                if (value < _MinIN)
                    _MinIN = value;
                else if (_MinIN == null)
                    _MinIN = value;
            }
        }

        /// <summary>
        /// Folds one sample into all sixteen trackers. Each channel array must hold at least four
        /// entries, with indexes 0 to 3 as A, B, C and N. Otherwise an index exception stops the
        /// update partway, with the earlier channels already changed.
        /// </summary>
        public void SetValues(MeterData meterData)
        {
            MaxVA = meterData.VoltageChannelData[0].MaxAmplitude;
            MaxVB = meterData.VoltageChannelData[1].MaxAmplitude;
            MaxVC = meterData.VoltageChannelData[2].MaxAmplitude;
            MaxVN = meterData.VoltageChannelData[3].MaxAmplitude;

            MinVA = meterData.VoltageChannelData[0].MinAmplitude;
            MinVB = meterData.VoltageChannelData[1].MinAmplitude;
            MinVC = meterData.VoltageChannelData[2].MinAmplitude;
            MinVN = meterData.VoltageChannelData[3].MinAmplitude;

            MaxIA = meterData.CurrentChannelData[0].MaxAmplitude;
            MaxIB = meterData.CurrentChannelData[1].MaxAmplitude;
            MaxIC = meterData.CurrentChannelData[2].MaxAmplitude;
            MaxIN = meterData.CurrentChannelData[3].MaxAmplitude;

            MinIA = meterData.CurrentChannelData[0].MinAmplitude;
            MinIB = meterData.CurrentChannelData[1].MinAmplitude;
            MinIC = meterData.CurrentChannelData[2].MinAmplitude;
            MinIN = meterData.CurrentChannelData[3].MinAmplitude;
        }

        /// <summary>
        /// Maximum that tolerates null: it returns the other argument when one is null and null
        /// when both are; on a tie it returns b.
        /// </summary>
        private double? GetMaxValue(double? a, double? b)
        {
            if (a != null)
            {
                if (b != null)
                {
                    if (a > b)
                        return a;
                    else
                        return b;
                }
                else
                    return a;
            }
            else
                return b;
        }

        /// <summary>
        /// Minimum with the same null handling as GetMaxValue; on a tie it returns b.
        /// </summary>
        private double? GetMinValue(double? a, double? b)
        {
            if (a != null)
            {
                if (b != null)
                {
                    if (a < b)
                        return a;
                    else
                        return b;
                }
                else
                    return a;
            }
            else
                return b;
        }

        /// <summary>
        /// The resource text is read once, when the instance is created, so it does not follow
        /// later changes to that resource value.
        /// </summary>
        private String NoData = SpreedSheetValueForNoData_NA;

        private String FormatMax(double? value)
        {
            // Rounds to three decimals, then formats with N3, which adds the current culture's
            // group separators: 1234.56789 becomes "1,234.568" under an English culture.
            return String.Format("{0:N3}", Math.Round((double)value, 3));
        }
        private String FormatMin(double? value)
        {
            // N3 alone rounds to three decimals, so the text has the same layout as FormatMax's.
            return String.Format("{0:N3}", value);
        }
    }
}
