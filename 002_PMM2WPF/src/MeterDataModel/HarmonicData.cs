/*
 * Holds a distortion total that stays null until set, and a harmonic list that starts empty rather
 * than null.
 */
using System.Collections.Generic;

namespace PMM2.WPF.MeterDataModel
{
    public class HarmonicData
    {
        public double? TotalHarmonicDistortion;
        public List<double> Harmonics;

        public HarmonicData()
        {
            TotalHarmonicDistortion = null;
            Harmonics = new List<double>();
        }
    }
}
