/*
 * Lets the user pick trace and chart colours for the shared ChartOptions and its ChannelItems.
 * Clicking a colour TaggedButton stores it as the active button and opens a colour picker, seeded
 * with the button's current background colour, as a dialog. Each ColorChanged event from the
 * picker is routed by the active button's DataContext type and Tag string to one colour property
 * of a ChannelItem or of ChartOptions. Only the most recently clicked button receives picker
 * colours, because the handler reads a single field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PMM2.WPF.Views.ConfigurationPages
{
    /// <summary>
    /// Interaction logic for ColorsConfigView.xaml
    /// </summary>
    public partial class ColorsConfigView : UserControl
    {
        protected readonly App _App = (App)Application.Current;
        /// <summary>
        /// The button whose colour is being edited; null until the first click, and while it is
        /// null picker events change nothing.
        /// </summary>
        private Views.CustomControls.TaggedButton _ActiveClickedColorButton;
        private readonly ColorPicker.ColorPickerPopup _ColorPickerPopup;

        #region Constructors  
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ColorsConfigView()
        {
            InitializeComponent();
            this._App = (App)Application.Current;
            this._ActiveClickedColorButton = null;

            // Initialize the main DataContext object
            this.DataContext = this._App.CommonCollections.ConfigSettings.ChartOptions;
            // Channel rows get ChannelItems; the colour handler below tells a ChannelItem
            // DataContext apart from a ChartOptions one.
            this.ChannelChartOptionsControl.ItemsSource = this._App.CommonCollections.ConfigSettings.ChartOptions.ChannelItems;

            // Event handler for the ColorPicker popup's ColorChanged event 
            _ColorPickerPopup = new ColorPicker.ColorPickerPopup();
            _ColorPickerPopup.ColorChanged += ColorPickerPopupOnColorChanged;
        }
        #endregion Constructors


        #region EventMethods
        private void ColorPickerPopupOnColorChanged(object sender, ColorPicker.ColorChangedEventArgs args)
        {
            if (_ActiveClickedColorButton != null)
            {
                // The type checks run in order: a ChannelItem DataContext is handled here,
                // ChartOptions below, and any other DataContext type is ignored.
                if (_ActiveClickedColorButton.DataContext is Collections.ChannelItem)
                {
                    Collections.ChannelItem channelItem = (Collections.ChannelItem)_ActiveClickedColorButton.DataContext;
                    string buttonTag = _ActiveClickedColorButton.Tag;
                    // Tag strings must match exactly. For example, Tag "CurrentButton" on a
                    // channel row writes args.Color into that channel's CurrentTraceColor, while
                    // an unknown tag falls to default and changes nothing.
                    switch (buttonTag)
                    {
                        case "VoltageButton":
                            {
                                channelItem.VoltageTraceColor = args.Color;
                                break;
                            }
                        case "CurrentButton":
                            {
                                channelItem.CurrentTraceColor = args.Color;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
                else if (_ActiveClickedColorButton.DataContext is Collections.ChartOptions)
                {
                    Collections.ChartOptions chartOptions = (Collections.ChartOptions)_ActiveClickedColorButton.DataContext;
                    string buttonTag = _ActiveClickedColorButton.Tag;
                    // The same Tag means different things depending on DataContext: here only the
                    // seven chart-wide names are recognised, so a channel tag such as
                    // "VoltageButton" does nothing.
                    switch (buttonTag)
                    {
                        case "LabelColorButton":
                            {
                                chartOptions.LabelColor = args.Color;
                                break;
                            }
                        case "AxisColorButton":
                            {
                                chartOptions.AxisColor = args.Color;
                                break;
                            }
                        case "GridColorButton":
                            {
                                chartOptions.GridColor = args.Color;
                                break;
                            }
                        case "BackgroundColorButton":
                            {
                                chartOptions.BackgroundColor = args.Color;
                                break;
                            }
                        case "CharacteristicColorButton":
                            {
                                chartOptions.CharacteristicColor = args.Color;
                                break;
                            }
                        case "MinMaxColorButton":
                            {
                                chartOptions.MinMaxColor = args.Color;
                                break;
                            }
                        case "MovingTraceColorButton":
                            {
                                chartOptions.MovingTraceColor = args.Color;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
        }


        private void ColorButton_Clicked(object sender, RoutedEventArgs e)
        {
            if (sender is Views.CustomControls.TaggedButton taggedButton)
            {
                // Stored before the picker opens, so ColorChanged events raised while the picker
                // is shown know which property to set.
                this._ActiveClickedColorButton = taggedButton;

                ColorPicker.ColorPickerPopup colorPickerPopup = new ColorPicker.ColorPickerPopup();
                colorPickerPopup.ColorChanged += ColorPickerPopupOnColorChanged;
                // The cast throws InvalidCastException unless the button's Background is a
                // SolidColorBrush; its colour becomes the picker's starting value.
                var solidColorBrushColor = (SolidColorBrush)this._ActiveClickedColorButton.Background;
                Classes.Helpers.AutoColor autoColor = new Classes.Helpers.AutoColor(solidColorBrushColor.Color);

                // The picker starts from the button's current colour, so a picker closed without
                // changes leaves the look unchanged.
                colorPickerPopup.ReinitializeColorPicker(autoColor);
                colorPickerPopup.ShowDialog();
            }
        }
        #endregion EventMethods


        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Keeps the page bound to ChartOptions: whenever DataContext changes to anything other
            // than the ConfigSettings object itself, it is set back to ChartOptions.
            if(this.DataContext != this._App.CommonCollections.ConfigSettings)
            {
                this.DataContext = this._App.CommonCollections.ConfigSettings.ChartOptions;
            }            
        }


    }
}
