using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using Xunit;

namespace PMM2.WPF.Tests
{
    /// <summary>
    /// The pickers show an enum's description and map the picked text back (SystemConfigView's
    /// phase label picker, the timer unit picker).
    /// </summary>
    public class EnumHelperTests
    {
        [Theory]
        [InlineData(MeterConfigSettings.PhaseLabel.OneTwoThree, "123")] // DescriptionAttribute
        [InlineData(MeterConfigSettings.PhaseLabel.XYZ, "XYZ")]         // no attribute, no translation: the name
        public void DescriptionRoundTrips(MeterConfigSettings.PhaseLabel value, string description)
        {
            Assert.Equal(description, value.GetDescription());
            Assert.Equal(value, description.GetValueFromDescription<MeterConfigSettings.PhaseLabel>());
        }

        [Fact]
        public void UnknownDescriptionGivesTheDefaultValue()
        {
            Assert.Equal(MeterConfigSettings.PhaseLabel.ABC, "QRS".GetValueFromDescription<MeterConfigSettings.PhaseLabel>());
        }
    }
}
