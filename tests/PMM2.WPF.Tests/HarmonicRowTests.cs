using PMM2.WPF.Views.Harmonics.ViewModel;
using Xunit;

namespace PMM2.WPF.Tests
{
    /// <summary>
    /// HarmonicsTableView fills one slot per PQMType index; the table's columns VA..VD / IA..ID
    /// read them back.
    /// </summary>
    public class HarmonicRowTests
    {
        [Fact]
        public void ColumnsReadTheirPhaseSlot()
        {
            var row = new HarmonicRow(2, 0, "");
            for (int phase = 0; phase < (int)PQMType.END; phase++)
            {
                row.VoltageHarmonicData[phase] = phase + 1;
                row.CurrentHarmonicData[phase] = phase + 5;
            }

            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0 }, new[] { row.VA, row.VB, row.VC, row.VD });
            Assert.Equal(new[] { 5.0, 6.0, 7.0, 8.0 }, new[] { row.IA, row.IB, row.IC, row.ID });
        }
    }
}
