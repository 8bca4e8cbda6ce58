/*
 * Holds the phasor display settings and turns three choices into values a view can bind to: the
 * phase convention, the rotation direction, and which side of the x axis shows zero. The bindable
 * values are an image mirror factor, a rotation angle and four axis labels. Each of the three
 * setters stores its field, recomputes only the derived values that depend on it, and then raises
 * its own notification; the derived properties notify separately. The static TranslatePhase
 * converts an angle between the three conventions without needing an instance.
 */
using PMM2.WPF.Classes.Helpers;

namespace PMM2.WPF.Classes.Settings
{
    public class PhaseConfigSettings : NotifyPropertyChangedBase
    {
        private App _App;

        /// <summary>
        /// This is a plain auto-property, so changing the wye/delta choice raises no notification
        /// and recomputes nothing.
        /// </summary>
        public VoltageWyeDelta ActiveVoltageWyeDelta { get; set; }

        private PhaseConvention _Convention;
        /// <summary>
        /// The convention only affects the y-axis labels, so the setter refreshes those and leaves
        /// the rotation angle and x labels as they were.
        /// </summary>
        public PhaseConvention Convention
        {
            get { return _Convention; }
            set 
            { 
                _Convention = value; 
                UpdateYAxisLabels(); 
                NotifyPropertyChanged(nameof(Convention));
            }
        }

        private RotationDirection _Rotation;
        public RotationDirection Rotation
        {
            get { return _Rotation; }
            set 
            { 
               _Rotation = value;
                // CCW mirrors the image horizontally with a scale of -1, and CW leaves it at 1.
                // The field is assigned before the helper calls because both helpers read the new
                // rotation.
                if (_Rotation == RotationDirection.CCW)
                {
                    ImageScaleX = -1;
                }
                else
                {
                    ImageScaleX = 1;
                }
                UpdateRotationDegrees();
                UpdateYAxisLabels();
                NotifyPropertyChanged(nameof(Rotation));
            }
        }

        private XAxis0Side _XAxis0;
        public XAxis0Side XAxis0
        {
            get { return _XAxis0; }
            // The zero side changes the rotation angle and both label pairs, so all three helpers
            // run after the field is stored and before the notification.
            set { _XAxis0 = value; UpdateRotationDegrees(); UpdateXAxisLabels(); UpdateYAxisLabels(); NotifyPropertyChanged(nameof(XAxis0)); }
        }

        /// <summary>
        /// Maps side and rotation to a turn of 0 or 180 degrees. Right with CW gives 0 and Right
        /// with CCW gives 180, while Left reverses both, so Left with CCW gives 0. Any other enum
        /// value leaves RotationDegrees unchanged.
        /// </summary>
        private void UpdateRotationDegrees()
        {
            switch (XAxis0)
            {
                case XAxis0Side.Right:
                    switch (Rotation)
                    {
                        case RotationDirection.CCW:
                            RotationDegrees = 180.0;
                            break;
                        case RotationDirection.CW:
                            RotationDegrees = 0;
                            break;
                        default:
                            break;
                    }

                    break;
                case XAxis0Side.Left:
                    switch (Rotation)
                    {
                        case RotationDirection.CCW:
                            RotationDegrees = 0;
                            break;
                        case RotationDirection.CW:
                            RotationDegrees = 180.0;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        private double _ImageScaleX;
        public double ImageScaleX
        {
            get { return _ImageScaleX; }
            set { _ImageScaleX = value; NotifyPropertyChanged(nameof(ImageScaleX)); }
        }

        private double _RotationDegrees;
        public double RotationDegrees
        {
            get { return _RotationDegrees; }
            set { _RotationDegrees = value; NotifyPropertyChanged(nameof(RotationDegrees)); }
        }

        private string _RightXLabel;
        public string RightXLabel
        {
            get { return _RightXLabel; }
            set { _RightXLabel = value; NotifyPropertyChanged(nameof(RightXLabel)); }
        }
        private string _LeftXLabel;
        public string LeftXLabel
        {
            get { return _LeftXLabel; }
            set { _LeftXLabel = value; NotifyPropertyChanged(nameof(LeftXLabel)); }
        }
        private string _TopYLabel;
        public string TopYLabel
        {
            get { return _TopYLabel; }
            set { _TopYLabel = value; NotifyPropertyChanged(nameof(TopYLabel)); }
        }
        private string _BottomYLabel;
        public string BottomYLabel
        {
            get { return _BottomYLabel; }
            set { _BottomYLabel = value; NotifyPropertyChanged(nameof(BottomYLabel)); }
        }
        public bool PhaseLabelsChanged { get; set; }

        /// <summary>
        /// The defaults are line-neutral measure and display, the 360 lag convention, CCW rotation
        /// and zero on the right. This gives a scale of -1, a 180 degree turn, x labels 0 on the
        /// right and 180 on the left, a top label of 270 and a bottom label of 90.
        /// </summary>
        public PhaseConfigSettings(App app)
        {
            _App = app;
            ActiveVoltageWyeDelta = VoltageWyeDelta.MeasLNDispLN;
            _Convention = PhaseConvention.ThreeSixtyLag;
            // Rotation goes through its setter, which sets ImageScaleX and the top and bottom
            // labels. It runs while _XAxis0 still holds its default Right, the same value the next
            // line assigns.
            Rotation = RotationDirection.CCW;
            _XAxis0 = XAxis0Side.Right;
            // The direct field writes above skipped the setters that normally refresh the rotation
            // and these labels.
            UpdateRotationDegrees();
            UpdateXAxisLabels();
            UpdateYAxisLabels();
        }

        /// <summary>
        /// Zero goes on the chosen side and 180 on the other. The method reads the field directly,
        /// and an unknown value leaves both labels unchanged.
        /// </summary>
        private void UpdateXAxisLabels()
        {
            switch (_XAxis0)
            {
                case XAxis0Side.Right:
                    RightXLabel = "0";
                    LeftXLabel = "180";
                    break;
                case XAxis0Side.Left:
                    RightXLabel = "180";
                    LeftXLabel = "0";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// In the two 360 conventions each end of the y axis shows 270 or 90, and flipping any one
        /// of rotation, side, or lag versus lead swaps them. In the 180 convention the ends show 90
        /// or -90. Across all twelve combinations, top and bottom always differ. For example, CCW,
        /// 360 lag and zero on the right give a top of 270 and a bottom of 90, while CCW, 180 and
        /// zero on the right give a top of 90 and a bottom of -90.
        /// </summary>
        private void UpdateYAxisLabels()
        {
            if ((_Rotation == RotationDirection.CCW && _Convention == PhaseConvention.ThreeSixtyLag && _XAxis0 == XAxis0Side.Right) ||
               (_Rotation == RotationDirection.CW && _Convention == PhaseConvention.ThreeSixtyLag && _XAxis0 == XAxis0Side.Left) ||
               (_Rotation == RotationDirection.CCW && _Convention == PhaseConvention.ThreeSixtyLead && _XAxis0 == XAxis0Side.Left) ||
               (_Rotation == RotationDirection.CW && _Convention == PhaseConvention.ThreeSixtyLead && _XAxis0 == XAxis0Side.Right))
            {
                TopYLabel = "270";
            }
            else if ((_Rotation == RotationDirection.CCW && _Convention == PhaseConvention.OneEighty && _XAxis0 == XAxis0Side.Left) ||
                    (_Rotation == RotationDirection.CW && _Convention == PhaseConvention.OneEighty && _XAxis0 == XAxis0Side.Right))
            {
                TopYLabel = "-90";
            }
            else
            {
                TopYLabel = "90";
            }

            if ((_Rotation == RotationDirection.CCW && _Convention == PhaseConvention.ThreeSixtyLag && _XAxis0 == XAxis0Side.Left) ||
               (_Rotation == RotationDirection.CW && _Convention == PhaseConvention.ThreeSixtyLag && _XAxis0 == XAxis0Side.Right) ||
               (_Rotation == RotationDirection.CCW && _Convention == PhaseConvention.ThreeSixtyLead && _XAxis0 == XAxis0Side.Right) ||
               (_Rotation == RotationDirection.CW && _Convention == PhaseConvention.ThreeSixtyLead && _XAxis0 == XAxis0Side.Left))
            {
                BottomYLabel = "270";
            }
            else if ((_Rotation == RotationDirection.CW && _Convention == PhaseConvention.OneEighty && _XAxis0 == XAxis0Side.Left) ||
                    (_Rotation == RotationDirection.CCW && _Convention == PhaseConvention.OneEighty && _XAxis0 == XAxis0Side.Right))
            {
                BottomYLabel = "-90";
            }
            else
            {
                BottomYLabel = "90";
            }
        }

        /// <summary>
        /// The lag and lead forms are mirror images (x becomes 360 - x), and the 180 form is the
        /// lead angle wrapped into -180 to 180. For example, 90 lag to lead gives 270, 30 lag to
        /// 180 gives 330 and then -30, and -90 in the 180 form to lag gives 270 and then 90. Each
        /// wrap adds or subtracts 360 at most once, so a result lands in range only when the input
        /// is within one turn of it.
        /// </summary>
        public static double TranslatePhase(PhaseConvention fromConvention, PhaseConvention toConvention, double phaseValue)
        {
            switch (fromConvention)
            {
                case PhaseConvention.ThreeSixtyLag:
                    switch (toConvention)
                    {
                        case PhaseConvention.ThreeSixtyLead:
                            // For lag to lead, an input of 0 becomes 360 here and is brought back
                            // to 0 by the final wrap.
                            phaseValue = 360 - phaseValue;
                            break;
                        case PhaseConvention.OneEighty:
                            phaseValue = 360 - phaseValue;
                            if (phaseValue > 180.0)
                            {
                                phaseValue -= 360.0;
                            }
                            else if (phaseValue < -180.0)
                            {
                                phaseValue += 360.0;
                            }
                            break;
                        // Lag to lag reaches this default, so the value passes through apart from
                        // the final wrap.
                        default:
                            break;
                    }
                    break;
                case PhaseConvention.ThreeSixtyLead:
                    switch (toConvention)
                    {
                        case PhaseConvention.ThreeSixtyLead:
                            break;
                        case PhaseConvention.ThreeSixtyLag:
                            phaseValue = 360 - phaseValue;
                            break;
                        case PhaseConvention.OneEighty:
                            if (phaseValue > 180.0)
                            {
                                phaseValue -= 360.0;
                            }
                            else if (phaseValue < -180.0)
                            {
                                phaseValue += 360.0;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case PhaseConvention.OneEighty:
                    // A negative angle in the 180 form is moved up one turn before any 360
                    // conversion; for example, -90 becomes 270, which is already the lead value. A
                    // 180-to-180 call changes nothing.
                    if (toConvention != PhaseConvention.OneEighty)
                    {
                        if (phaseValue < 0.0)
                        {
                            phaseValue += 360.0;
                        }
                    }
                    if (toConvention == PhaseConvention.ThreeSixtyLag)
                    {
                        phaseValue = 360 - phaseValue;
                    }
                    break;
                default:
                    break;
            }
            // The final wrap brings both 360 conventions into the range from 0 up to but not
            // including 360. A result in the 180 form is returned exactly as its branch left it.
            if (toConvention != PhaseConvention.OneEighty)
            {
                if (phaseValue < 0.0)
                {
                    phaseValue += 360.0;
                }
                if (phaseValue >= 360.0)
                {
                    phaseValue -= 360.0;
                }
            }
            return phaseValue;
        }

        public enum PhaseConvention
        {
            ThreeSixtyLead,
            ThreeSixtyLag,
            OneEighty
        }

        public enum RotationDirection
        {
            CCW,
            CW
        }

        public enum VoltageWyeDelta
        {
            [System.ComponentModel.Description("Measure Line-Neutral; Display Line-Neutral")]
            MeasLNDispLN,
            [System.ComponentModel.Description("Measure Line-Neutral; Display Line-Line")]
            MeasLNDispLL,
            [System.ComponentModel.Description("Measure Line-Line; Display Line-Line")]
            MeasLLDispLL
        }

        public enum XAxis0Side
        {
            Right,
            Left
        }

        /// <summary>
        /// An empty property name is the WPF signal that every property of the object may have
        /// changed, so all bound labels and angles are re-read.
        /// </summary>
        public void NotifyChanged()
        {
            NotifyPropertyChanged(string.Empty);
        }
    }

    /// <summary>
    /// Pairs a phase reference ID with its channel type, channel index and the text shown for it.
    /// </summary>
    public class PhaseReference
    {
        public MeterConfigSettings.PhaseReferenceID ReferenceID { get; set; }
        public MeterConfigSettings.ChannelType ChannelType { get; set; }
        public int ChannelNdx { get; set; }
        public string ReferenceDisplay { get; set; }

        public PhaseReference(MeterConfigSettings.PhaseReferenceID phaseReferenceID, MeterConfigSettings.ChannelType channelType, int ndx, string referenceDisplay)
        {
            ReferenceID = phaseReferenceID;
            ChannelType = channelType;
            ChannelNdx = ndx;
            ReferenceDisplay = referenceDisplay;
        }
    }
}
