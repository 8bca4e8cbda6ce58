using System.Collections.ObjectModel;
using PMM2.WPF.Views.Harmonics.ViewModel;
using Xunit;

namespace PMM2.WPF.Tests
{
    /// <summary>
    /// The harmonics table columns VA..VD / IA..ID and the chart's phase buttons read one slot per
    /// PQMType index.
    /// </summary>
    public class HarmonicRowTests
    {
        [Fact]
        public void ColumnsReadTheirPhaseSlotAndZeroPastTheEnd()
        {
            var row = new HarmonicRow(2, 3, "150");
            Assert.Equal(new double[] { 0, 0, 0, 0 }, row.VoltageHarmonicData);

            row.VoltageHarmonicData = new ObservableCollection<double> { 1, 2, 3, 4 };
            row.CurrentHarmonicData = new ObservableCollection<double> { 5, 6 };

            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0 }, new[] { row.VA, row.VB, row.VC, row.VD });
            Assert.Equal(new[] { 5.0, 6.0, 0.0, 0.0 }, new[] { row.IA, row.IB, row.IC, row.ID });
        }

        [Fact]
        public void ExactlyOneChartPhaseStaysSelected()
        {
            var enableRow = new HarmonicChartEnableRow("V");
            Assert.Equal(0, enableRow.SelectedChannelIndex);

            enableRow.PhaseDEnabled = true;
            Assert.Equal((int)PQMType.N, enableRow.SelectedChannelIndex);
            Assert.False(enableRow.PhaseAEnabled);

            enableRow.PhaseDEnabled = false;
            Assert.True(enableRow.PhaseDEnabled);
        }
    }
}
