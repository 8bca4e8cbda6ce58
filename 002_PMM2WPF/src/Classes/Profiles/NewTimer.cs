/*
 * Holds one timer profile entry: a name, an enabled flag, start and stop triggers each given as a
 * condition, a phase channel and a binary input, and a timer mode.
 */
using PMM2.WPF.Classes.Settings;

using static PMM2.WPF.Classes.Settings.TimerConfigSettings;

namespace PMM2.WPF.Classes.Profiles
{
    public class NewTimer
    {
        public string Name { get; set; }
        public bool IsEnabled { get; set; }
        public TimerCondition StartCondition { get; set; }
        public PhaseReference StartChannel { get; set; }
        public BinaryInput  StartBinaryInput { get; set; }
        public TimerCondition StopCondition { get; set; }
        public PhaseReference StopChannel { get; set; }
        public BinaryInput StopBinaryInput { get; set; }
        public TimerMode Mode { get; set; }

        /// <summary>
        /// Copies every argument into its property unchanged, with no validation; all properties
        /// stay publicly settable afterwards.
        /// </summary>
        public NewTimer(string name, bool isEnabled,
            TimerCondition startCondition, PhaseReference startChannel, BinaryInput startBI,
            TimerCondition stopCondition, PhaseReference stopChannel, BinaryInput stopBI,TimerMode mode)
        {
            this.Name = name;
            this.IsEnabled= isEnabled;
            this.StartCondition = startCondition;
            this.StartChannel= startChannel;
            this.StartBinaryInput = startBI;
            this.StopCondition = stopCondition;
            this.StopChannel = stopChannel;
            this.StopBinaryInput= stopBI;
            this.Mode = mode;
        }
    }
}
