/*
 * Holds primary and secondary current and voltage settings for three phases and a fourth channel
 * as bindable properties, with their unit and box title labels. Primary voltages exist as a raw
 * value and a display value one thousandth of it. The phase-phase and phase-neutral forms are
 * linked through a factor of √3, so setting either one recomputes its partner and raises
 * notifications for the changed display values. The four ratio properties are computed on each
 * read and raise no notifications of their own, so NotifyChanged is used to refresh every binding
 * at once. UpdatePhaseLabelsForCTPT rebuilds the label strings from the application's shared
 * config settings.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using System;
using System.Linq;
using System.Windows;

namespace PMM2.WPF.Classes.Settings
{
    public class CTPTConfigSettings : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Application object that supplies the voltage label letter, the channel 4 label and the
        /// selected phase label; only UpdatePhaseLabelsForCTPT reads it.
        /// </summary>
        private App _App;
        #region CPPT Settings
        private bool _IsPrimaryEnabled;
        private double _PrimaryCurrent;
        private double _SecondaryCurrent;
        /// <summary>
        /// Raw primary voltage; the matching Disp field holds this value divided by 1000, the scale
        /// that the "k" prefix on the primary unit labels describes.
        /// </summary>
        private double _PrimaryVoltagePhasePhaseRaw;
        private double _PrimaryVoltagePhasePhaseDisp;
        private double _SecondaryVoltagePhasePhase;
        private double _PrimaryVoltagePhaseNeutralRaw;
        private double _PrimaryVoltagePhaseNeutralDisp;
        private double _SecondaryVoltagePhaseNeutral;
        private string _VoltagePrimaryPhasePhaseUnit;
        private string _VoltageSecondaryPhasePhaseUnit;
        private string _VoltagePrimaryPhaseNeutralUnit;
        private string _VoltageSecondaryPhaseNeutralUnit;
        private string _Channel4CurrentLabel;
        private double _Channel4PrimaryCurrent;
        private double _Channel4SecondaryCurrent;
        private string _Channel4VoltageLabel;
        private double _Channel4PrimaryVoltagePhaseNeutralRaw;
        private double _Channel4PrimaryVoltagePhaseNeutralDisp;
        private double _Channel4SecondayVoltagePhaseNeutral;
        private string _Channel4VoltagePrimaryPhaseNeutralUnit;
        private string _Channel4VoltageSecondaryPhaseNeutralUnit;
        private string _CTPTOneLineSource;
        private string _PhaseABCBoxTitleLabel;
        private string _Phase4BoxTitleLabel;
        #endregion
        #region Properties

        #region CPPT Settings

        public bool IsPrimaryEnabled
        {
            get { return _IsPrimaryEnabled; }
            set
            {
                _IsPrimaryEnabled = value;
                // IsSecondaryEnabled is computed as the opposite of this flag, so the setter has
                // to raise a notification for both names.
                NotifyPropertyChanged("IsPrimaryEnabled");
                NotifyPropertyChanged("IsSecondaryEnabled");
            }
        }
        public bool IsSecondaryEnabled
        {
            get
            {
                return !_IsPrimaryEnabled;
            }
        }
        public double PrimaryCurrent
        {
            get { return _PrimaryCurrent; }
            set
            {
                _PrimaryCurrent = value;
                NotifyPropertyChanged("PrimaryCurrent");
            }
        }
        public double SecondaryCurrent
        {
            get { return _SecondaryCurrent; }
            set
            {
                _SecondaryCurrent = value;
                NotifyPropertyChanged("SecondaryCurrent");
            }
        }
        public double PrimaryVoltagePhasePhaseRaw
        {
            get { return _PrimaryVoltagePhasePhaseRaw; }
            set
            {
                _PrimaryVoltagePhasePhaseRaw = value;
                // Goes through the display setter rather than the field so that the phase-neutral
                // pair is recomputed; for example, 1000 gives a display of 1.0, a neutral display
                // of about 0.57735 and a neutral raw of about 577.35.
                PrimaryVoltagePhasePhaseDisp = (value / 1000d);
                // The raw name is announced here, after the display setter runs, because the
                // display setter never notifies the raw names.
                NotifyPropertyChanged("PrimaryVoltagePhasePhaseRaw");
            }
        }
        public double PrimaryVoltagePhasePhaseDisp
        {
            get { return _PrimaryVoltagePhasePhaseDisp; }
            set
            {
                // Compares at two decimals so the phase-phase and phase-neutral setters do not
                // re-trigger each other over rounding noise; a new value that rounds to the same
                // hundredth is ignored, although a caller coming through the raw setter has
                // already stored its raw value.
                if(Math.Round(_PrimaryVoltagePhasePhaseDisp,2) != Math.Round(value,2))
                {
                    _PrimaryVoltagePhasePhaseDisp = value;
                    // Raw is rewritten from the display value so that both stay in step when the
                    // display value is edited directly.
                    _PrimaryVoltagePhasePhaseRaw = (value * 1000d);

                    //get Primary Vpn
                    _PrimaryVoltagePhaseNeutralDisp = CalculateNeutralVoltage(_PrimaryVoltagePhasePhaseDisp);
                    // The neutral fields are written directly, not through the neutral setters, so
                    // the reverse calculation in PrimaryVoltagePhaseNeutralDisp does not run and
                    // the pair cannot loop.
                    _PrimaryVoltagePhaseNeutralRaw = (_PrimaryVoltagePhaseNeutralDisp * 1000d);

                    NotifyPropertyChanged("PrimaryVoltagePhasePhaseDisp");
                    // The neutral raw value changes as well, but only the display names are
                    // announced.
                    NotifyPropertyChanged("PrimaryVoltagePhaseNeutralDisp");
                }
            }
        }
        public double SecondaryVoltagePhasePhase
        {
            get { return _SecondaryVoltagePhasePhase; }
            set
            {
                // This uses the same two-decimal guard as the primary setters; the secondary side
                // has no raw/display split.
                if (Math.Round(_SecondaryVoltagePhasePhase, 2) != Math.Round(value, 2))
                {
                    _SecondaryVoltagePhasePhase = value;
                    // The neutral value is derived straight from the entered value; for example,
                    // 1.0 gives about 0.5774.
                    _SecondaryVoltagePhaseNeutral = CalculateNeutralVoltage(_SecondaryVoltagePhasePhase);
                    NotifyPropertyChanged("SecondaryVoltagePhasePhase");
                    NotifyPropertyChanged("SecondaryVoltagePhaseNeutral");
                }
            }
        }
        public double PrimaryVoltagePhaseNeutralRaw
        {
            get { return _PrimaryVoltagePhaseNeutralRaw; }
            set
            {
                _PrimaryVoltagePhaseNeutralRaw = value;
                // Like the phase-phase raw setter, this routes through the display setter so the
                // phase-phase pair follows; 577.35 gives 0.57735, then about 1.0 and 1000.
                PrimaryVoltagePhaseNeutralDisp = (value / 1000d);
                NotifyPropertyChanged("PrimaryVoltagePhaseNeutralRaw");
            }
        }
        public double PrimaryVoltagePhaseNeutralDisp
        {
            get { return _PrimaryVoltagePhaseNeutralDisp; }
            set
            {
                if (Math.Round(_PrimaryVoltagePhaseNeutralDisp,2) != Math.Round(value,2))
                {
                    _PrimaryVoltagePhaseNeutralDisp = value;
                    _PrimaryVoltagePhaseNeutralRaw = (value * 1000d);

                    //get Primary Vpp
                    _PrimaryVoltagePhasePhaseDisp = CalculatePhaseVoltage(_PrimaryVoltagePhaseNeutralDisp);
                    // Phase-phase raw follows from the recalculated display value, mirroring how
                    // the phase-phase setter handles the neutral pair.
                    _PrimaryVoltagePhasePhaseRaw = (_PrimaryVoltagePhasePhaseDisp * 1000d);

                    NotifyPropertyChanged("PrimaryVoltagePhaseNeutralDisp");
                    NotifyPropertyChanged("PrimaryVoltagePhasePhaseDisp");
                }
            }
        }
        public double SecondaryVoltagePhaseNeutral
        {
            get { return _SecondaryVoltagePhaseNeutral; }
            set
            {
                if (Math.Round(_SecondaryVoltagePhaseNeutral,2) != Math.Round(value,2))
                {
                    _SecondaryVoltagePhaseNeutral = value;
                    // Written to the field so that the phase-phase setter's own reverse
                    // calculation is skipped.
                    _SecondaryVoltagePhasePhase = CalculatePhaseVoltage(_SecondaryVoltagePhaseNeutral);
                    NotifyPropertyChanged("SecondaryVoltagePhaseNeutral");
                    NotifyPropertyChanged("SecondaryVoltagePhasePhase");
                }
            }
        }

        public string VoltagePrimaryPhasePhaseUnit
        {
            get { return _VoltagePrimaryPhasePhaseUnit; }
            set
            {
                _VoltagePrimaryPhasePhaseUnit = value;
                NotifyPropertyChanged("VoltagePrimaryPhasePhaseUnit");
            }
        }

        public string VoltageSecondaryPhasePhaseUnit
        {
            get { return _VoltageSecondaryPhasePhaseUnit; }
            set
            {
                _VoltageSecondaryPhasePhaseUnit = value;
                NotifyPropertyChanged("VoltageSecondaryPhasePhaseUnit");
            }
        }
        public string VoltagePrimaryPhaseNeutralUnit
        {
            get { return _VoltagePrimaryPhaseNeutralUnit; }
            set
            {
                _VoltagePrimaryPhaseNeutralUnit = value;
                NotifyPropertyChanged("VoltagePrimaryPhaseNeutralUnit");
            }
        }

        public string VoltageSecondaryPhaseNeutralUnit
        {
            get { return _VoltageSecondaryPhaseNeutralUnit; }
            set
            {
                _VoltageSecondaryPhaseNeutralUnit = value;
                NotifyPropertyChanged("VoltageSecondaryPhaseNeutralUnit");
            }
        }

        public string Channel4CurrentLabel
        {
            get { return _Channel4CurrentLabel; }
            set
            {
                _Channel4CurrentLabel = value;
                NotifyPropertyChanged("Channel4CurrentLabel");
            }
        }
        public double Channel4PrimaryCurrent
        {
            get { return _Channel4PrimaryCurrent; }
            set
            {
                _Channel4PrimaryCurrent = value;
                NotifyPropertyChanged("Channel4PrimaryCurrent");
            }
        }
        public double Channel4SecondaryCurrent
        {
            get { return _Channel4SecondaryCurrent; }
            set
            {
                _Channel4SecondaryCurrent = value;
                NotifyPropertyChanged("Channel4SecondaryCurrent");
            }
        }
        public string Channel4VoltageLabel
        {
            get { return _Channel4VoltageLabel; }
            set
            {
                _Channel4VoltageLabel = value;
                NotifyPropertyChanged("Channel4VoltageLabel");
            }
        }
        public double Channel4PrimaryVoltagePhaseNeutralRaw
        {
            get { return _Channel4PrimaryVoltagePhaseNeutralRaw; }
            set
            {
                _Channel4PrimaryVoltagePhaseNeutralRaw = value;
                // Channel 4 keeps only a phase-neutral voltage, so there is no √3 partner to
                // update and no rounding guard; a raw value of 1000 shows as 1.0.
                Channel4PrimaryVoltagePhaseNeutralDisp = (_Channel4PrimaryVoltagePhaseNeutralRaw / 1000d);
                NotifyPropertyChanged("Channel4PrimaryVoltagePhaseNeutralRaw");
            }
        }
        public double Channel4PrimaryVoltagePhaseNeutralDisp
        {
            get { return _Channel4PrimaryVoltagePhaseNeutralDisp; }
            set
            {
                _Channel4PrimaryVoltagePhaseNeutralDisp = value;
                // Writing the field keeps raw in step without calling back into the raw setter,
                // which would call this setter again.
                _Channel4PrimaryVoltagePhaseNeutralRaw = (value * 1000d);
                NotifyPropertyChanged("Channel4PrimaryVoltagePhaseNeutralDisp");
            }
        }
        public double Channel4SecondayVoltagePhaseNeutral
        {
            get { return _Channel4SecondayVoltagePhaseNeutral; }
            set
            {
                _Channel4SecondayVoltagePhaseNeutral = value;
                NotifyPropertyChanged("Channel4SecondayVoltagePhaseNeutral");
            }
        }
        public string Channel4VoltagePrimaryPhaseNeutralUnit
        {
            get { return _Channel4VoltagePrimaryPhaseNeutralUnit; }
            set
            {
                _Channel4VoltagePrimaryPhaseNeutralUnit = value;
                NotifyPropertyChanged("Channel4VoltagePrimaryPhaseNeutralUnit");
            }
        }

        public string Channel4VoltageSecondaryPhaseNeutralUnit
        {
            get { return _Channel4VoltageSecondaryPhaseNeutralUnit; }
            set
            {
                _Channel4VoltageSecondaryPhaseNeutralUnit = value;
                NotifyPropertyChanged("Channel4VoltageSecondaryPhaseNeutralUnit");
            }
        }
        public string CTPTOneLineSource
        {
            get { return _CTPTOneLineSource; }
            set
            {
                _CTPTOneLineSource = value;
                NotifyPropertyChanged("CTPTOneLineSource");
            }
        }
        public string PhaseABCBoxTitleLabel
        {
            get { return _PhaseABCBoxTitleLabel; }
            set
            {
                _PhaseABCBoxTitleLabel = value;
                NotifyPropertyChanged("PhaseABCBoxTitleLabel");
            }
        }
        public string Phase4BoxTitleLabel
        {
            get { return _Phase4BoxTitleLabel; }
            set
            {
                _Phase4BoxTitleLabel = value;
                NotifyPropertyChanged("Phase4BoxTitleLabel");
            }
        }
        /// <summary>
        /// Computed on each read from the raw (not display) primary phase-phase voltage over the
        /// secondary; the constructor defaults give 1000 / 1.0 = 1000. A zero secondary yields
        /// infinity or NaN, since this is double division.
        /// </summary>
        public double VTRatio
        {
            get { return CalculateRatio(_PrimaryVoltagePhasePhaseRaw, _SecondaryVoltagePhasePhase); }
        }
        /// <summary>
        /// The constructor defaults give 1000 / 1.0 = 1000.
        /// </summary>
        public double CTRatio
        {
            get { return CalculateRatio(_PrimaryCurrent, _SecondaryCurrent); }
        }
        /// <summary>
        /// Uses the channel 4 phase-neutral pair; the defaults give 1000 / 1.0 = 1000.
        /// </summary>
        public double VTRatioChannel4
        {
            get { return CalculateRatio(_Channel4PrimaryVoltagePhaseNeutralRaw, _Channel4SecondayVoltagePhaseNeutral); }
        }
        /// <summary>
        /// The defaults give 1.00 / 1.00 = 1.
        /// </summary>
        public double CTRatioChannel4
        {
            get { return CalculateRatio(_Channel4PrimaryCurrent, _Channel4SecondaryCurrent); }
        }
        #endregion
        #endregion

        #region Constructor

        public CTPTConfigSettings(App app)
        {
            _App = app;
            #region CTPT

            _IsPrimaryEnabled = false;

            _Channel4CurrentLabel = "I" + ConstantsCollection.DefaultChannel4Label; ;
            _Channel4PrimaryCurrent = 1.00;
            _Channel4SecondaryCurrent = 1.00;

            _Channel4VoltageLabel = "V" + ConstantsCollection.DefaultChannel4Label; ;
            // Set through the property so the display value is derived as 1.0; the neighbouring
            // assignments write fields directly and raise no notifications.
            Channel4PrimaryVoltagePhaseNeutralRaw = 1000;
            _Channel4SecondayVoltagePhaseNeutral = 1.00;

            _Channel4VoltagePrimaryPhaseNeutralUnit = "kV " + ConstantsCollection.CTPTVoltagePhasePhase;
            _Channel4VoltageSecondaryPhaseNeutralUnit = "V " + ConstantsCollection.CTPTVoltagePhasePhase;

            // The setter fills display 1.0 and the phase-neutral pair (about 0.57735 display,
            // 577.35 raw) from this value.
            PrimaryVoltagePhasePhaseRaw = 1000;
            _SecondaryVoltagePhasePhase = 1.00;
            // This reassigns the neutral raw value computed just above; its display value of
            // 0.57735 rounds to the same hundredth as the one already stored, so the guard leaves
            // the phase-phase values as they are.
            PrimaryVoltagePhaseNeutralRaw = 577.35;
            // Secondary values are written to fields with no cross-calculation, so 0.5774 is
            // entered by hand as about 1.00 / √3 to match the phase-phase value.
            _SecondaryVoltagePhaseNeutral = 0.5774;
            _PrimaryCurrent = 1000;
            _SecondaryCurrent = 1.0;

            _VoltagePrimaryPhasePhaseUnit = "kV " + ConstantsCollection.CTPTVoltagePhasePhase;
            _VoltageSecondaryPhasePhaseUnit = "V " + ConstantsCollection.CTPTVoltagePhasePhase;
            _VoltagePrimaryPhaseNeutralUnit = "kV " + ConstantsCollection.CTPTVoltagePhaseNeutral;
            _VoltageSecondaryPhaseNeutralUnit = "V " + ConstantsCollection.CTPTVoltagePhaseNeutral;

            _CTPTOneLineSource = ConstantsCollection.CTPTOnelineANSIImage;

            #endregion
        }
        #endregion

        #region Init/Set methods

        /// <summary>
        /// compute phase voltage from neutral
        /// </summary>
        /// <param name="neutralVoltage"></param>
        /// <returns></returns>
        private double CalculatePhaseVoltage(double neutralVoltage)
        {
            // Example: 0.57735 × 1.7320508 ≈ 1.0.
            return neutralVoltage * Math.Sqrt(3);
        }
        /// <summary>
        /// copmute neutral voltage from phase
        /// </summary>
        /// <param name="phaseVoltage"></param>
        /// <returns></returns>
        private double CalculateNeutralVoltage(double phaseVoltage)
        {
            // Example: 1.0 / 1.7320508 ≈ 0.57735; this is used for both the primary display values
            // and the secondary values.
            return phaseVoltage / Math.Sqrt(3);
        }

        public void UpdatePhaseLabelsForCTPT()
        {
            // Every label goes through its public setter so each raises its own notification; _App
            // is read without a null check, so this needs the App given to the constructor and its
            // config settings in place.
            Channel4CurrentLabel = "I" + _App.CommonCollections.ConfigSettings.Channel4Label;
            Channel4VoltageLabel = _App.CommonCollections.ConfigSettings.VoltageCharLabelLetter + _App.CommonCollections.ConfigSettings.Channel4Label;

            #region Primary and secondary Phase-Phase labels
            string tempUnitLabel = _App.CommonCollections.ConfigSettings.VoltageCharLabelLetter + " " + ConstantsCollection.CTPTVoltagePhasePhase;

            // Primary units get a "k" prefix because primary voltages are shown as the raw value
            // divided by 1000; for a letter "V", this becomes "kV " followed by the phase-phase
            // constant.
            VoltagePrimaryPhasePhaseUnit = "k" + tempUnitLabel;
            VoltageSecondaryPhasePhaseUnit = tempUnitLabel ?? "";
            #endregion

            #region Primary and secondary  Phase-Neutral labels
            // Channel 4's primary unit is only "k" plus the voltage letter, without the
            // phase-neutral suffix that the three-phase units carry.
            Channel4VoltagePrimaryPhaseNeutralUnit = "k" + _App.CommonCollections.ConfigSettings.VoltageCharLabelLetter;
            tempUnitLabel = _App.CommonCollections.ConfigSettings.VoltageCharLabelLetter + " " + ConstantsCollection.CTPTVoltagePhaseNeutral;

            VoltagePrimaryPhaseNeutralUnit = "k" + tempUnitLabel;
            VoltageSecondaryPhaseNeutralUnit = tempUnitLabel??"";
            Channel4VoltageSecondaryPhaseNeutralUnit = _App.CommonCollections.ConfigSettings.VoltageCharLabelLetter??"";
            #endregion

            #region Box title labels
            // Each box title joins a localized prefix with either the enum description of the
            // selected phase label or the channel 4 label.
            PhaseABCBoxTitleLabel = LocalizationResources.AppResources.CTPTConfigSettings_PhaseABC + " " + EnumHelper.GetDescription(_App.CommonCollections.ConfigSettings.SelectedPhaseLabel);
            Phase4BoxTitleLabel = LocalizationResources.AppResources.CTPTConfigSettings_PhaseN + " " + _App.CommonCollections.ConfigSettings.Channel4Label;
            #endregion
        }

        private double CalculateRatio(double primaryVal,double secondaryVal)
        {
            // Shared by the four ratio properties; the order is always primary over secondary.
            return primaryVal / secondaryVal;
        }

        public void NotifyChanged()
        {
            // An empty property name tells WPF bindings that every property changed, which is how
            // the computed ratio properties get refreshed.
            NotifyPropertyChanged(string.Empty);
        }

        #endregion
    } // class CTPTConfigSettings
}
