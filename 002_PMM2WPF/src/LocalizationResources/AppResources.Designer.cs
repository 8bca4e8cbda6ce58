namespace PMM2.WPF.LocalizationResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PMM2.WPF.LocalizationResources.AppResources", typeof(AppResources).Assembly);
                    ReturningLanguageResx customResourceManager = new ReturningLanguageResx();
                    if (customResourceManager.LanguageFileExist)
                    {
                        resourceMan = customResourceManager;
                    }
                    else
                    {
                        resourceMan = temp;
                    }
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string BinaryInputConfigViewModel_Threshold {
            get {
                return ResourceManager.GetString("BinaryInputConfigViewModel_Threshold", resourceCulture);
            }
        }
        
        public static string BinaryInputContentPage_DebounceMs_Label {
            get {
                return ResourceManager.GetString("BinaryInputContentPage_DebounceMs_Label", resourceCulture);
            }
        }
        
        public static string BinaryInputContentPage_Input_Label {
            get {
                return ResourceManager.GetString("BinaryInputContentPage_Input_Label", resourceCulture);
            }
        }
        
        public static string BinaryInputContentPage_Sound_Label {
            get {
                return ResourceManager.GetString("BinaryInputContentPage_Sound_Label", resourceCulture);
            }
        }
        
        public static string BinaryInputContentPage_Trigger_Label {
            get {
                return ResourceManager.GetString("BinaryInputContentPage_Trigger_Label", resourceCulture);
            }
        }
        
        public static string BinaryInputContentPage_Type_Label {
            get {
                return ResourceManager.GetString("BinaryInputContentPage_Type_Label", resourceCulture);
            }
        }
        
        public static string BinaryInputTableView_BinaryInputs_Label {
            get {
                return ResourceManager.GetString("BinaryInputTableView_BinaryInputs_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_BusyRecording {
            get {
                return ResourceManager.GetString("ChannelConfigView_BusyRecording", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_CurrentChannels_SfButton {
            get {
                return ResourceManager.GetString("ChannelConfigView_CurrentChannels_SfButton", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_DcIntegrationSeconds_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_DcIntegrationSeconds_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_Enabled_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_Enabled_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_ExternalCt_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_ExternalCt_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_IntegrationCycles_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_IntegrationCycles_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_Level_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_Level_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_LowPass_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_LowPass_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_Mode_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_Mode_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_PhaseReference_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_PhaseReference_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_Range_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_Range_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_Scale_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_Scale_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_Trigger_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView_Trigger_Label", resourceCulture);
            }
        }
        
        public static string ChannelConfigView_VoltageChannels_SfButton {
            get {
                return ResourceManager.GetString("ChannelConfigView_VoltageChannels_SfButton", resourceCulture);
            }
        }
        
        public static string ChannelConfigView145_Enabled_Label {
            get {
                return ResourceManager.GetString("ChannelConfigView145_Enabled_Label", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_ChannelSettings_Label {
            get {
                return ResourceManager.GetString("ChannelControlPage_ChannelSettings_Label", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_Cycle {
            get {
                return ResourceManager.GetString("ChannelControlPage_Cycle", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_DC {
            get {
                return ResourceManager.GetString("ChannelControlPage_DC", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_GeneralSettings_Label {
            get {
                return ResourceManager.GetString("ChannelControlPage_GeneralSettings_Label", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_Integration {
            get {
                return ResourceManager.GetString("ChannelControlPage_Integration", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_MinMax_Label {
            get {
                return ResourceManager.GetString("ChannelControlPage_MinMax_Label", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_Seconds {
            get {
                return ResourceManager.GetString("ChannelControlPage_Seconds", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_SelectChannel {
            get {
                return ResourceManager.GetString("ChannelControlPage_SelectChannel", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_SelectMinMaxPeriod {
            get {
                return ResourceManager.GetString("ChannelControlPage_SelectMinMaxPeriod", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_SelectMode {
            get {
                return ResourceManager.GetString("ChannelControlPage_SelectMode", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_SelectRange {
            get {
                return ResourceManager.GetString("ChannelControlPage_SelectRange", resourceCulture);
            }
        }
        
        public static string ChannelControlPage_SelectTrigger {
            get {
                return ResourceManager.GetString("ChannelControlPage_SelectTrigger", resourceCulture);
            }
        }
        
        public static string ChannelTriggerLevels_AnalogZeroThreshold_Label {
            get {
                return ResourceManager.GetString("ChannelTriggerLevels_AnalogZeroThreshold_Label", resourceCulture);
            }
        }
        
        public static string ChannelTriggerLevels_DebounceInMs {
            get {
                return ResourceManager.GetString("ChannelTriggerLevels_DebounceInMs", resourceCulture);
            }
        }
        
        public static string ChartSelectionPopup_CombinedWaveformChart_SfButton {
            get {
                return ResourceManager.GetString("ChartSelectionPopup_CombinedWaveformChart_SfButton", resourceCulture);
            }
        }
        
        public static string ChartSelectionPopup_CombinedWaveformChart_WithBinary {
            get {
                return ResourceManager.GetString("ChartSelectionPopup_CombinedWaveformChart_WithBinary", resourceCulture);
            }
        }
        
        public static string ChartSelectionPopup_HarmonicsChartAndTable_SfButton {
            get {
                return ResourceManager.GetString("ChartSelectionPopup_HarmonicsChartAndTable_SfButton", resourceCulture);
            }
        }
        
        public static string ChartSelectionPopup_PolarChart_SfButton {
            get {
                return ResourceManager.GetString("ChartSelectionPopup_PolarChart_SfButton", resourceCulture);
            }
        }
        
        public static string ChartSelectionPopup_SelectDisplayedChart_Label {
            get {
                return ResourceManager.GetString("ChartSelectionPopup_SelectDisplayedChart_Label", resourceCulture);
            }
        }
        
        public static string ChartSelectionPopup_SplitWaveformChart_SfButton {
            get {
                return ResourceManager.GetString("ChartSelectionPopup_SplitWaveformChart_SfButton", resourceCulture);
            }
        }
        
        public static string ColorsConfigView_Axis_Label {
            get {
                return ResourceManager.GetString("ColorsConfigView_Axis_Label", resourceCulture);
            }
        }
        
        public static string ColorsConfigView_Background_Label {
            get {
                return ResourceManager.GetString("ColorsConfigView_Background_Label", resourceCulture);
            }
        }
        
        public static string ColorsConfigView_Channel_Label {
            get {
                return ResourceManager.GetString("ColorsConfigView_Channel_Label", resourceCulture);
            }
        }
        
        public static string ColorsConfigView_ChartColorOptions_Label {
            get {
                return ResourceManager.GetString("ColorsConfigView_ChartColorOptions_Label", resourceCulture);
            }
        }
        
        public static string ColorsConfigView_CurrentTrace_Label {
            get {
                return ResourceManager.GetString("ColorsConfigView_CurrentTrace_Label", resourceCulture);
            }
        }
        
        public static string ColorsConfigView_Grid_Label {
            get {
                return ResourceManager.GetString("ColorsConfigView_Grid_Label", resourceCulture);
            }
        }
        
        public static string ColorsConfigView_Label_Label {
            get {
                return ResourceManager.GetString("ColorsConfigView_Label_Label", resourceCulture);
            }
        }
        
        public static string ColorsConfigView_VoltageTrace_Label {
            get {
                return ResourceManager.GetString("ColorsConfigView_VoltageTrace_Label", resourceCulture);
            }
        }
        
        public static string Config_BaseFrequencyDetected {
            get {
                return ResourceManager.GetString("Config_BaseFrequencyDetected", resourceCulture);
            }
        }
        
        public static string Config_ChannelRangeAuto {
            get {
                return ResourceManager.GetString("Config_ChannelRangeAuto", resourceCulture);
            }
        }
        
        public static string Config_FactoryDefaultProfileName {
            get {
                return ResourceManager.GetString("Config_FactoryDefaultProfileName", resourceCulture);
            }
        }
        
        public static string ConfigPage_Colors_SfButton {
            get {
                return ResourceManager.GetString("ConfigPage_Colors_SfButton", resourceCulture);
            }
        }
        
        public static string ConfigPage_CtPt_SfButton {
            get {
                return ResourceManager.GetString("ConfigPage_CtPt_SfButton", resourceCulture);
            }
        }
        
        public static string ConfigPage_Phase_SfButton {
            get {
                return ResourceManager.GetString("ConfigPage_Phase_SfButton", resourceCulture);
            }
        }
        
        public static string ConfigPage_System_SfButton {
            get {
                return ResourceManager.GetString("ConfigPage_System_SfButton", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_BootloaderDevices_Label {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_BootloaderDevices_Label", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_Connect_Button {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_Connect_Button", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_Connect_SfButton {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_Connect_SfButton", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_Continue {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_Continue", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_CurrentFirmwareVersion {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_CurrentFirmwareVersion", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_DetectedFirmwareVersion {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_DetectedFirmwareVersion", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_DetectedInstruments_Label {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_DetectedInstruments_Label", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_DifferentFirmwareDetected {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_DifferentFirmwareDetected", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_Downgrade {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_Downgrade", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_Exit {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_Exit", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_Name_Label {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_Name_Label", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_NODevicesFound {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_NODevicesFound", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_Refresh_Button {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_Refresh_Button", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_Refresh_SfButton {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_Refresh_SfButton", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_SimFirmwareNoMatch {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_SimFirmwareNoMatch", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup_Simulator_Button {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup_Simulator_Button", resourceCulture);
            }
        }
        
        public static string ConnectionScreenPopup50_Name_Label {
            get {
                return ResourceManager.GetString("ConnectionScreenPopup50_Name_Label", resourceCulture);
            }
        }
        
        public static string CopyLogs_BusyWriting {
            get {
                return ResourceManager.GetString("CopyLogs_BusyWriting", resourceCulture);
            }
        }
        
        public static string CopyLogs_CouldNotFIndUSB {
            get {
                return ResourceManager.GetString("CopyLogs_CouldNotFIndUSB", resourceCulture);
            }
        }
        
        public static string CopyLogs_Found {
            get {
                return ResourceManager.GetString("CopyLogs_Found", resourceCulture);
            }
        }
        
        public static string CopyLogs_QuestionCopyAllLogsHere {
            get {
                return ResourceManager.GetString("CopyLogs_QuestionCopyAllLogsHere", resourceCulture);
            }
        }
        
        public static string CopyLogsWindow_Browse_Button {
            get {
                return ResourceManager.GetString("CopyLogsWindow_Browse_Button", resourceCulture);
            }
        }
        
        public static string CopyLogsWindow_Continue_Button {
            get {
                return ResourceManager.GetString("CopyLogsWindow_Continue_Button", resourceCulture);
            }
        }
        
        public static string CopyLogsWindow_Exit_Button {
            get {
                return ResourceManager.GetString("CopyLogsWindow_Exit_Button", resourceCulture);
            }
        }
        
        public static string CreateProfileDlg_ProfileName_Label {
            get {
                return ResourceManager.GetString("CreateProfileDlg_ProfileName_Label", resourceCulture);
            }
        }
        
        public static string CTPTConfigSettings_PhaseABC {
            get {
                return ResourceManager.GetString("CTPTConfigSettings_PhaseABC", resourceCulture);
            }
        }
        
        public static string CTPTConfigSettings_PhaseN {
            get {
                return ResourceManager.GetString("CTPTConfigSettings_PhaseN", resourceCulture);
            }
        }
        
        public static string CTPTConfigView_Primary_ToggleButton {
            get {
                return ResourceManager.GetString("CTPTConfigView_Primary_ToggleButton", resourceCulture);
            }
        }
        
        public static string CTPTConfigView_Secondary_ToggleButton {
            get {
                return ResourceManager.GetString("CTPTConfigView_Secondary_ToggleButton", resourceCulture);
            }
        }
        
        public static string CTPTConfigView132_PrimaryCurrent_Label {
            get {
                return ResourceManager.GetString("CTPTConfigView132_PrimaryCurrent_Label", resourceCulture);
            }
        }
        
        public static string CTPTConfigView139_PrimaryVoltage_Label {
            get {
                return ResourceManager.GetString("CTPTConfigView139_PrimaryVoltage_Label", resourceCulture);
            }
        }
        
        public static string CTPTConfigView35_CtPtSettings_Label {
            get {
                return ResourceManager.GetString("CTPTConfigView35_CtPtSettings_Label", resourceCulture);
            }
        }
        
        public static string CTPTConfigView73_PrimaryValues_Label {
            get {
                return ResourceManager.GetString("CTPTConfigView73_PrimaryValues_Label", resourceCulture);
            }
        }
        
        public static string CTPTConfigView74_SecondaryValues_Label {
            get {
                return ResourceManager.GetString("CTPTConfigView74_SecondaryValues_Label", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_Cancel {
            get {
                return ResourceManager.GetString("CustomFileExplorer_Cancel", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_Delete {
            get {
                return ResourceManager.GetString("CustomFileExplorer_Delete", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_DeviceStorage_Label {
            get {
                return ResourceManager.GetString("CustomFileExplorer_DeviceStorage_Label", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_FormResults {
            get {
                return ResourceManager.GetString("CustomFileExplorer_FormResults", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_Forms {
            get {
                return ResourceManager.GetString("CustomFileExplorer_Forms", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_Logs {
            get {
                return ResourceManager.GetString("CustomFileExplorer_Logs", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_PleaseInsert {
            get {
                return ResourceManager.GetString("CustomFileExplorer_PleaseInsert", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_PleaseNoRemove {
            get {
                return ResourceManager.GetString("CustomFileExplorer_PleaseNoRemove", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_Preview_Button {
            get {
                return ResourceManager.GetString("CustomFileExplorer_Preview_Button", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_Recording {
            get {
                return ResourceManager.GetString("CustomFileExplorer_Recording", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_Replace {
            get {
                return ResourceManager.GetString("CustomFileExplorer_Replace", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_Snapshots {
            get {
                return ResourceManager.GetString("CustomFileExplorer_Snapshots", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_SoftwareUpdates {
            get {
                return ResourceManager.GetString("CustomFileExplorer_SoftwareUpdates", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_ThereIsAlready {
            get {
                return ResourceManager.GetString("CustomFileExplorer_ThereIsAlready", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_ThisWillDelete {
            get {
                return ResourceManager.GetString("CustomFileExplorer_ThisWillDelete", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_TransferByWeb {
            get {
                return ResourceManager.GetString("CustomFileExplorer_TransferByWeb", resourceCulture);
            }
        }
        
        public static string CustomFileExplorer_UsbRemoteStorage_Label {
            get {
                return ResourceManager.GetString("CustomFileExplorer_UsbRemoteStorage_Label", resourceCulture);
            }
        }
        
        public static string CustomFormFilePickerPopup_SelectDataFillerText_Label {
            get {
                return ResourceManager.GetString("CustomFormFilePickerPopup_SelectDataFillerText_Label", resourceCulture);
            }
        }
        
        public static string CustomHttpListener_SeverStopped_StatusMsg {
            get {
                return ResourceManager.GetString("CustomHttpListener_SeverStopped_StatusMsg", resourceCulture);
            }
        }
        
        public static string DeleteProfileDlg_SelectAProfileToDelete_Label {
            get {
                return ResourceManager.GetString("DeleteProfileDlg_SelectAProfileToDelete_Label", resourceCulture);
            }
        }
        
        public static string DisplayMessageDlg_MessageBox_Label {
            get {
                return ResourceManager.GetString("DisplayMessageDlg_MessageBox_Label", resourceCulture);
            }
        }
        
        public static string EnumDiscription_AC {
            get {
                return ResourceManager.GetString("EnumDiscription_AC", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Accumulate {
            get {
                return ResourceManager.GetString("EnumDiscription_Accumulate", resourceCulture);
            }
        }
        
        public static string EnumDiscription_AnalogNonZero {
            get {
                return ResourceManager.GetString("EnumDiscription_AnalogNonZero", resourceCulture);
            }
        }
        
        public static string EnumDiscription_AnalogZero {
            get {
                return ResourceManager.GetString("EnumDiscription_AnalogZero", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Average {
            get {
                return ResourceManager.GetString("EnumDiscription_Average", resourceCulture);
            }
        }
        
        public static string EnumDiscription_BinaryInputHigh {
            get {
                return ResourceManager.GetString("EnumDiscription_BinaryInputHigh", resourceCulture);
            }
        }
        
        public static string EnumDiscription_BinaryInputLow {
            get {
                return ResourceManager.GetString("EnumDiscription_BinaryInputLow", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Cycles {
            get {
                return ResourceManager.GetString("EnumDiscription_Cycles", resourceCulture);
            }
        }
        
        public static string EnumDiscription_DC {
            get {
                return ResourceManager.GetString("EnumDiscription_DC", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Hours {
            get {
                return ResourceManager.GetString("EnumDiscription_Hours", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Integrated {
            get {
                return ResourceManager.GetString("EnumDiscription_Integrated", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Internal {
            get {
                return ResourceManager.GetString("EnumDiscription_Internal", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Milliseconds {
            get {
                return ResourceManager.GetString("EnumDiscription_Milliseconds", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Minutes {
            get {
                return ResourceManager.GetString("EnumDiscription_Minutes", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Off {
            get {
                return ResourceManager.GetString("EnumDiscription_Off", resourceCulture);
            }
        }
        
        public static string EnumDiscription_OneCycle {
            get {
                return ResourceManager.GetString("EnumDiscription_OneCycle", resourceCulture);
            }
        }
        
        public static string EnumDiscription_OneShot {
            get {
                return ResourceManager.GetString("EnumDiscription_OneShot", resourceCulture);
            }
        }
        
        public static string EnumDiscription_RMS {
            get {
                return ResourceManager.GetString("EnumDiscription_RMS", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Seconds {
            get {
                return ResourceManager.GetString("EnumDiscription_Seconds", resourceCulture);
            }
        }
        
        public static string EnumDiscription_Sequence {
            get {
                return ResourceManager.GetString("EnumDiscription_Sequence", resourceCulture);
            }
        }
        
        public static string FirmwareUpdaterProcess_CloseApplication {
            get {
                return ResourceManager.GetString("FirmwareUpdaterProcess_CloseApplication", resourceCulture);
            }
        }
        
        public static string FirmwareUpdaterProcess_FirmwareHasUpdatedSuccessfullyJustNeedToFinishUp_TextBlock {
            get {
                return ResourceManager.GetString("FirmwareUpdaterProcess_FirmwareHasUpdatedSuccessfullyJustNeedToFinishUp_TextBlock", resourceCulture);
            }
        }
        
        public static string FirmwareUpdaterProcess_PleaseWaitForBeepingThenRestartTheUnitAbout30Seconds_TextBlock {
            get {
                return ResourceManager.GetString("FirmwareUpdaterProcess_PleaseWaitForBeepingThenRestartTheUnitAbout30Seconds_TextBlock", resourceCulture);
            }
        }
        
        public static string HarmonicChart_Current {
            get {
                return ResourceManager.GetString("HarmonicChart_Current", resourceCulture);
            }
        }
        
        public static string HarmonicChart_HarmonicOrder {
            get {
                return ResourceManager.GetString("HarmonicChart_HarmonicOrder", resourceCulture);
            }
        }
        
        public static string HarmonicChart_Voltage {
            get {
                return ResourceManager.GetString("HarmonicChart_Voltage", resourceCulture);
            }
        }
        
        public static string HarmonicsRecPage_Example {
            get {
                return ResourceManager.GetString("HarmonicsRecPage_Example", resourceCulture);
            }
        }
        
        public static string HarmonicsRecPage_HarmonicsToRec {
            get {
                return ResourceManager.GetString("HarmonicsRecPage_HarmonicsToRec", resourceCulture);
            }
        }
        
        public static string HarmonicsRecPage_Off {
            get {
                return ResourceManager.GetString("HarmonicsRecPage_Off", resourceCulture);
            }
        }
        
        public static string HarmonicsRecPage_On {
            get {
                return ResourceManager.GetString("HarmonicsRecPage_On", resourceCulture);
            }
        }
        
        public static string HarmonicsRecPage_SelectHarmonics {
            get {
                return ResourceManager.GetString("HarmonicsRecPage_SelectHarmonics", resourceCulture);
            }
        }
        
        public static string HarmonicsRecPageMainButton_HarmonicsSettings {
            get {
                return ResourceManager.GetString("HarmonicsRecPageMainButton_HarmonicsSettings", resourceCulture);
            }
        }
        
        public static string HarmonicTableView_Current_Label {
            get {
                return ResourceManager.GetString("HarmonicTableView_Current_Label", resourceCulture);
            }
        }
        
        public static string HarmonicTableView_Voltage_Label {
            get {
                return ResourceManager.GetString("HarmonicTableView_Voltage_Label", resourceCulture);
            }
        }
        
        public static string HelpsHTMLViewer_ThePagesCanBeSlidUpAndDownByTouch_Label {
            get {
                return ResourceManager.GetString("HelpsHTMLViewer_ThePagesCanBeSlidUpAndDownByTouch_Label", resourceCulture);
            }
        }
        
        public static string InputStringDlg_FormResultName_Label {
            get {
                return ResourceManager.GetString("InputStringDlg_FormResultName_Label", resourceCulture);
            }
        }
        
        public static string Keypad_Backspace {
            get {
                return ResourceManager.GetString("Keypad_Backspace", resourceCulture);
            }
        }
        
        public static string Keypad_Clear {
            get {
                return ResourceManager.GetString("Keypad_Clear", resourceCulture);
            }
        }
        
        public static string KeyPad_Shift {
            get {
                return ResourceManager.GetString("KeyPad_Shift", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_a {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_a", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_b {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_b", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_c {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_c", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_colSimCol {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_colSimCol", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_coma {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_coma", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_d {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_d", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_dot {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_dot", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_e {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_e", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_eight {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_eight", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_f {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_f", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_five {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_five", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_four {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_four", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_Fslash {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_Fslash", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_g {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_g", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_h {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_h", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_i {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_i", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_j {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_j", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_k {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_k", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_l {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_l", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_m {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_m", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_n {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_n", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_nine {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_nine", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_o {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_o", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_one {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_one", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_p {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_p", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_q {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_q", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_r {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_r", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_s {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_s", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_seven {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_seven", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_six {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_six", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_t {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_t", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_three {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_three", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_two {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_two", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_u {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_u", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_v {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_v", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_w {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_w", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_x {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_x", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_y {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_y", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_z {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_z", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_OFF_zero {
            get {
                return ResourceManager.GetString("Keypad_Shift_OFF_zero", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_A {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_A", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_b {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_b", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_c {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_c", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_colSimCol {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_colSimCol", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_coma {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_coma", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_d {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_d", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_dot {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_dot", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_e {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_e", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_eight {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_eight", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_f {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_f", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_five {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_five", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_four {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_four", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_Fslash {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_Fslash", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_g {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_g", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_h {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_h", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_i {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_i", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_j {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_j", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_k {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_k", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_l {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_l", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_m {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_m", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_n {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_n", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_nine {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_nine", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_o {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_o", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_one {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_one", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_p {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_p", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_q {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_q", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_r {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_r", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_s {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_s", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_seven {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_seven", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_six {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_six", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_t {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_t", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_three {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_three", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_two {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_two", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_u {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_u", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_v {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_v", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_w {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_w", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_x {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_x", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_y {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_y", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_z {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_z", resourceCulture);
            }
        }
        
        public static string Keypad_Shift_On_zero {
            get {
                return ResourceManager.GetString("Keypad_Shift_On_zero", resourceCulture);
            }
        }
        
        public static string Keypad_Space {
            get {
                return ResourceManager.GetString("Keypad_Space", resourceCulture);
            }
        }
        
        public static string LanguageSettingsWindow_LabelAbooutAdvancedSettings {
            get {
                return ResourceManager.GetString("LanguageSettingsWindow_LabelAbooutAdvancedSettings", resourceCulture);
            }
        }
        
        public static string LanguageSettingsWindow_LabelCultureExample {
            get {
                return ResourceManager.GetString("LanguageSettingsWindow_LabelCultureExample", resourceCulture);
            }
        }
        
        public static string LangueSettings_ApplicationMustReset {
            get {
                return ResourceManager.GetString("LangueSettings_ApplicationMustReset", resourceCulture);
            }
        }
        
        public static string LangueSettings_Cancel {
            get {
                return ResourceManager.GetString("LangueSettings_Cancel", resourceCulture);
            }
        }
        
        public static string LangueSettings_OK {
            get {
                return ResourceManager.GetString("LangueSettings_OK", resourceCulture);
            }
        }
        
        public static string MeterPolarChart_Phase {
            get {
                return ResourceManager.GetString("MeterPolarChart_Phase", resourceCulture);
            }
        }
        
        public static string MeterPolarChart_VoltageAnCurrent {
            get {
                return ResourceManager.GetString("MeterPolarChart_VoltageAnCurrent", resourceCulture);
            }
        }
        
        public static string MeterReadingService_ScreenTimeoutSetTo {
            get {
                return ResourceManager.GetString("MeterReadingService_ScreenTimeoutSetTo", resourceCulture);
            }
        }
        
        public static string MeterTable_CurrentTitle {
            get {
                return ResourceManager.GetString("MeterTable_CurrentTitle", resourceCulture);
            }
        }
        
        public static string MeterTable_FrequencyTitle {
            get {
                return ResourceManager.GetString("MeterTable_FrequencyTitle", resourceCulture);
            }
        }
        
        public static string MeterTable_HeaderSuperscript_Primary {
            get {
                return ResourceManager.GetString("MeterTable_HeaderSuperscript_Primary", resourceCulture);
            }
        }
        
        public static string MeterTable_PowerKvaPfTitle {
            get {
                return ResourceManager.GetString("MeterTable_PowerKvaPfTitle", resourceCulture);
            }
        }
        
        public static string MeterTable_PowerTitle {
            get {
                return ResourceManager.GetString("MeterTable_PowerTitle", resourceCulture);
            }
        }
        
        public static string MeterTable_Recording {
            get {
                return ResourceManager.GetString("MeterTable_Recording", resourceCulture);
            }
        }
        
        public static string MeterTable_RowSuperscript_ReferenceChannel {
            get {
                return ResourceManager.GetString("MeterTable_RowSuperscript_ReferenceChannel", resourceCulture);
            }
        }
        
        public static string MeterTable_VoltageTitle {
            get {
                return ResourceManager.GetString("MeterTable_VoltageTitle", resourceCulture);
            }
        }
        
        public static string NumberPad_Clear_Label {
            get {
                return ResourceManager.GetString("NumberPad_Clear_Label", resourceCulture);
            }
        }
        
        public static string PanelSelectionPopup_ChartsOff_ToggleButton {
            get {
                return ResourceManager.GetString("PanelSelectionPopup_ChartsOff_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_Ccw_ToggleButton {
            get {
                return ResourceManager.GetString("PhaseConfigView_Ccw_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_Convention_Label {
            get {
                return ResourceManager.GetString("PhaseConfigView_Convention_Label", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_Cw_ToggleButton {
            get {
                return ResourceManager.GetString("PhaseConfigView_Cw_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_Lag_ToggleButton {
            get {
                return ResourceManager.GetString("PhaseConfigView_Lag_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_Lead_ToggleButton {
            get {
                return ResourceManager.GetString("PhaseConfigView_Lead_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_Left_ToggleButton {
            get {
                return ResourceManager.GetString("PhaseConfigView_Left_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_MeasureLLDisplayLL_ToggleButton {
            get {
                return ResourceManager.GetString("PhaseConfigView_MeasureLLDisplayLL_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_MeasureLNDisplayLL_ToggleButton {
            get {
                return ResourceManager.GetString("PhaseConfigView_MeasureLNDisplayLL_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_MeasureLNDisplayLN_ToggleButton {
            get {
                return ResourceManager.GetString("PhaseConfigView_MeasureLNDisplayLN_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_PhaseConfiguration_Label {
            get {
                return ResourceManager.GetString("PhaseConfigView_PhaseConfiguration_Label", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_Right_ToggleButton {
            get {
                return ResourceManager.GetString("PhaseConfigView_Right_ToggleButton", resourceCulture);
            }
        }
        
        public static string PhaseConfigView_XAxis_Label {
            get {
                return ResourceManager.GetString("PhaseConfigView_XAxis_Label", resourceCulture);
            }
        }
        
        public static string PhaseConfigView39_Rotation_Label {
            get {
                return ResourceManager.GetString("PhaseConfigView39_Rotation_Label", resourceCulture);
            }
        }
        
        public static string Recording_MustNameFIle {
            get {
                return ResourceManager.GetString("Recording_MustNameFIle", resourceCulture);
            }
        }
        
        public static string Recording_NoDataChangeWhileRecording {
            get {
                return ResourceManager.GetString("Recording_NoDataChangeWhileRecording", resourceCulture);
            }
        }
        
        public static string Recording_SelectDataFile {
            get {
                return ResourceManager.GetString("Recording_SelectDataFile", resourceCulture);
            }
        }
        
        public static string RecordingConfigPopup_CaptureOptions_Label {
            get {
                return ResourceManager.GetString("RecordingConfigPopup_CaptureOptions_Label", resourceCulture);
            }
        }
        
        public static string RecordingConfigPopup_Duration_Label {
            get {
                return ResourceManager.GetString("RecordingConfigPopup_Duration_Label", resourceCulture);
            }
        }
        
        public static string RecordingConfigPopup_FileName_Label {
            get {
                return ResourceManager.GetString("RecordingConfigPopup_FileName_Label", resourceCulture);
            }
        }
        
        public static string RecordingConfigPopup_Interval_Label {
            get {
                return ResourceManager.GetString("RecordingConfigPopup_Interval_Label", resourceCulture);
            }
        }
        
        public static string RecordingConfigPopup_MinimumRecordingIntervalForHarmonicsIs_Label {
            get {
                return ResourceManager.GetString("RecordingConfigPopup_MinimumRecordingIntervalForHarmonicsIs_Label", resourceCulture);
            }
        }
        
        public static string RecordingConfigPopup_Seconds_Label {
            get {
                return ResourceManager.GetString("RecordingConfigPopup_Seconds_Label", resourceCulture);
            }
        }
        
        public static string RecordingConfigPopup_SelectMaxTime_Picker {
            get {
                return ResourceManager.GetString("RecordingConfigPopup_SelectMaxTime_Picker", resourceCulture);
            }
        }
        
        public static string RecordingConfigViewModel_AppendingFile {
            get {
                return ResourceManager.GetString("RecordingConfigViewModel_AppendingFile", resourceCulture);
            }
        }
        
        public static string RecordingConfigViewModel_MakingNewFile {
            get {
                return ResourceManager.GetString("RecordingConfigViewModel_MakingNewFile", resourceCulture);
            }
        }
        
        public static string RecordingConfigViewModel_Recording {
            get {
                return ResourceManager.GetString("RecordingConfigViewModel_Recording", resourceCulture);
            }
        }
        
        public static string RecordingConfigViewModel_Start {
            get {
                return ResourceManager.GetString("RecordingConfigViewModel_Start", resourceCulture);
            }
        }
        
        public static string RecordingConfigViewModel_Stop {
            get {
                return ResourceManager.GetString("RecordingConfigViewModel_Stop", resourceCulture);
            }
        }
        
        public static string RecordingPage_NotInFuture {
            get {
                return ResourceManager.GetString("RecordingPage_NotInFuture", resourceCulture);
            }
        }
        
        public static string RecordingPage_ScheduleRecording {
            get {
                return ResourceManager.GetString("RecordingPage_ScheduleRecording", resourceCulture);
            }
        }
        
        public static string RecordingsPage_ScheduledRecordings {
            get {
                return ResourceManager.GetString("RecordingsPage_ScheduledRecordings", resourceCulture);
            }
        }
        
        public static string RemotePopupWindow_RemoteConDetected {
            get {
                return ResourceManager.GetString("RemotePopupWindow_RemoteConDetected", resourceCulture);
            }
        }
        
        public static string RemotePopupWindow_SwToLocalControl {
            get {
                return ResourceManager.GetString("RemotePopupWindow_SwToLocalControl", resourceCulture);
            }
        }
        
        public static string SnapshotConfigPopup_Capture_Button {
            get {
                return ResourceManager.GetString("SnapshotConfigPopup_Capture_Button", resourceCulture);
            }
        }
        
        public static string SnapshotConfigPopup_CaptureType_Label {
            get {
                return ResourceManager.GetString("SnapshotConfigPopup_CaptureType_Label", resourceCulture);
            }
        }
        
        public static string SnapshotConfigPopup_Data_Label {
            get {
                return ResourceManager.GetString("SnapshotConfigPopup_Data_Label", resourceCulture);
            }
        }
        
        public static string SnapshotConfigPopup_FileName_Label {
            get {
                return ResourceManager.GetString("SnapshotConfigPopup_FileName_Label", resourceCulture);
            }
        }
        
        public static string SnapshotConfigPopup_Image_Label {
            get {
                return ResourceManager.GetString("SnapshotConfigPopup_Image_Label", resourceCulture);
            }
        }
        
        public static string SnapshotConfigPopup_SnapshotOptions_Label {
            get {
                return ResourceManager.GetString("SnapshotConfigPopup_SnapshotOptions_Label", resourceCulture);
            }
        }
        
        public static string SnapshotConfigViewModel_MustSelectImageOrData {
            get {
                return ResourceManager.GetString("SnapshotConfigViewModel_MustSelectImageOrData", resourceCulture);
            }
        }
        
        public static string SnapshotConfigViewModel_Snapshot {
            get {
                return ResourceManager.GetString("SnapshotConfigViewModel_Snapshot", resourceCulture);
            }
        }
        
        public static string Snapshots_AtLeastOneImageOrData {
            get {
                return ResourceManager.GetString("Snapshots_AtLeastOneImageOrData", resourceCulture);
            }
        }
        
        public static string Snapshots_MustNameFile {
            get {
                return ResourceManager.GetString("Snapshots_MustNameFile", resourceCulture);
            }
        }
        
        public static string Snapshots_NoSave {
            get {
                return ResourceManager.GetString("Snapshots_NoSave", resourceCulture);
            }
        }
        
        public static string Snapshots_saveOK {
            get {
                return ResourceManager.GetString("Snapshots_saveOK", resourceCulture);
            }
        }
        
        public static string Snapshots_SelectDataFile {
            get {
                return ResourceManager.GetString("Snapshots_SelectDataFile", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateWindow_Browse_Button {
            get {
                return ResourceManager.GetString("SoftwareUpdateWindow_Browse_Button", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateWindow_Continue_Button {
            get {
                return ResourceManager.GetString("SoftwareUpdateWindow_Continue_Button", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateWindow_CouldNotFindSoftware {
            get {
                return ResourceManager.GetString("SoftwareUpdateWindow_CouldNotFindSoftware", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateWindow_CurrentSoftware {
            get {
                return ResourceManager.GetString("SoftwareUpdateWindow_CurrentSoftware", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateWindow_Exit_Button {
            get {
                return ResourceManager.GetString("SoftwareUpdateWindow_Exit_Button", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateWindow_FoundSoftware {
            get {
                return ResourceManager.GetString("SoftwareUpdateWindow_FoundSoftware", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateWindow_NoteDowngrade {
            get {
                return ResourceManager.GetString("SoftwareUpdateWindow_NoteDowngrade", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateWindow_NoteSAMEVersion {
            get {
                return ResourceManager.GetString("SoftwareUpdateWindow_NoteSAMEVersion", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateWindow_NoteUpgrade {
            get {
                return ResourceManager.GetString("SoftwareUpdateWindow_NoteUpgrade", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeader_Max {
            get {
                return ResourceManager.GetString("SpreedSheetHeader_Max", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeader_Min {
            get {
                return ResourceManager.GetString("SpreedSheetHeader_Min", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_BaseHz {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_BaseHz", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Frequency_I1 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Frequency_I1", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Frequency_I2 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Frequency_I2", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Frequency_I3 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Frequency_I3", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Frequency_I4 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Frequency_I4", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_FrequencyV1 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_FrequencyV1", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_FrequencyV2 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_FrequencyV2", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_FrequencyV3 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_FrequencyV3", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_FrequencyV4 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_FrequencyV4", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Harm {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Harm", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_I1 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_I1", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_I2 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_I2", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_I3 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_I3", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_I4 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_I4", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_PhaseI1 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_PhaseI1", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_PhaseI2 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_PhaseI2", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_PhaseI3 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_PhaseI3", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_PhaseI4 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_PhaseI4", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_PhaseV1 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_PhaseV1", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_PhaseV2 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_PhaseV2", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_PhaseV3 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_PhaseV3", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_PhaseV4 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_PhaseV4", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Power1 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Power1", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Power2 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Power2", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Power3 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Power3", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Power4 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Power4", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Time {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Time", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer1 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer1", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer10 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer10", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer2 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer2", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer3 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer3", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer4 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer4", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer5 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer5", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer6 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer6", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer7 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer7", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer8 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer8", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_Timer9 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_Timer9", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_V1 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_V1", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_V2 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_V2", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_V3 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_V3", resourceCulture);
            }
        }
        
        public static string SpreedSheetHeaders_V4 {
            get {
                return ResourceManager.GetString("SpreedSheetHeaders_V4", resourceCulture);
            }
        }
        
        public static string SpreedSheetValueForNoData_NA {
            get {
                return ResourceManager.GetString("SpreedSheetValueForNoData_NA", resourceCulture);
            }
        }
        
        public static string Standard_No {
            get {
                return ResourceManager.GetString("Standard_No", resourceCulture);
            }
        }
        
        public static string Standard_Yes {
            get {
                return ResourceManager.GetString("Standard_Yes", resourceCulture);
            }
        }
        
        public static string SystemConfigView_Brightness0To100_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_Brightness0To100_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_CanNotUseNameAlreadyUsed {
            get {
                return ResourceManager.GetString("SystemConfigView_CanNotUseNameAlreadyUsed", resourceCulture);
            }
        }
        
        public static string SystemConfigView_CantUpdateDefaultProfile_MessageBox {
            get {
                return ResourceManager.GetString("SystemConfigView_CantUpdateDefaultProfile_MessageBox", resourceCulture);
            }
        }
        
        public static string SystemConfigView_ClearLogs_Button {
            get {
                return ResourceManager.GetString("SystemConfigView_ClearLogs_Button", resourceCulture);
            }
        }
        
        public static string SystemConfigView_CopyLogs_Button {
            get {
                return ResourceManager.GetString("SystemConfigView_CopyLogs_Button", resourceCulture);
            }
        }
        
        public static string SystemConfigView_CultureSettingsButton {
            get {
                return ResourceManager.GetString("SystemConfigView_CultureSettingsButton", resourceCulture);
            }
        }
        
        public static string SystemConfigView_Delete_Button {
            get {
                return ResourceManager.GetString("SystemConfigView_Delete_Button", resourceCulture);
            }
        }
        
        public static string SystemConfigView_DiagnosticLoggingSettings_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_DiagnosticLoggingSettings_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_DoYouWantToReset {
            get {
                return ResourceManager.GetString("SystemConfigView_DoYouWantToReset", resourceCulture);
            }
        }
        
        public static string SystemConfigView_EnableLogging_ToggleButton {
            get {
                return ResourceManager.GetString("SystemConfigView_EnableLogging_ToggleButton", resourceCulture);
            }
        }
        
        public static string SystemConfigView_Firmware_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_Firmware_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_FundamentalFrequency_AccessText {
            get {
                return ResourceManager.GetString("SystemConfigView_FundamentalFrequency_AccessText", resourceCulture);
            }
        }
        
        public static string SystemConfigView_NoAnExit {
            get {
                return ResourceManager.GetString("SystemConfigView_NoAnExit", resourceCulture);
            }
        }
        
        public static string SystemConfigView_OnACPower {
            get {
                return ResourceManager.GetString("SystemConfigView_OnACPower", resourceCulture);
            }
        }
        
        public static string SystemConfigView_OnBattery {
            get {
                return ResourceManager.GetString("SystemConfigView_OnBattery", resourceCulture);
            }
        }
        
        public static string SystemConfigView_PickProfile_MessageBox {
            get {
                return ResourceManager.GetString("SystemConfigView_PickProfile_MessageBox", resourceCulture);
            }
        }
        
        public static string SystemConfigView_PickValidProfile_MessageBox {
            get {
                return ResourceManager.GetString("SystemConfigView_PickValidProfile_MessageBox", resourceCulture);
            }
        }
        
        public static string SystemConfigView_PretriggerSamples_AccessText {
            get {
                return ResourceManager.GetString("SystemConfigView_PretriggerSamples_AccessText", resourceCulture);
            }
        }
        
        public static string SystemConfigView_ProfileCreated_MessageBox {
            get {
                return ResourceManager.GetString("SystemConfigView_ProfileCreated_MessageBox", resourceCulture);
            }
        }
        
        public static string SystemConfigView_ProfileDeleted_MessageBox {
            get {
                return ResourceManager.GetString("SystemConfigView_ProfileDeleted_MessageBox", resourceCulture);
            }
        }
        
        public static string SystemConfigView_ProfileName {
            get {
                return ResourceManager.GetString("SystemConfigView_ProfileName", resourceCulture);
            }
        }
        
        public static string SystemConfigView_ProfileUpdated_MessageBox {
            get {
                return ResourceManager.GetString("SystemConfigView_ProfileUpdated_MessageBox", resourceCulture);
            }
        }
        
        public static string SystemConfigView_RecordingMaxFiles_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_RecordingMaxFiles_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_RecordingMaxFileSize_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_RecordingMaxFileSize_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_SampleSettings_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_SampleSettings_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_Save_Button {
            get {
                return ResourceManager.GetString("SystemConfigView_Save_Button", resourceCulture);
            }
        }
        
        public static string SystemConfigView_ScreenDimming_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_ScreenDimming_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_SelectFrequency_Picker {
            get {
                return ResourceManager.GetString("SystemConfigView_SelectFrequency_Picker", resourceCulture);
            }
        }
        
        public static string SystemConfigView_SelectLanguage_Picker {
            get {
                return ResourceManager.GetString("SystemConfigView_SelectLanguage_Picker", resourceCulture);
            }
        }
        
        public static string SystemConfigView_SelectPhaseLabel_Picker {
            get {
                return ResourceManager.GetString("SystemConfigView_SelectPhaseLabel_Picker", resourceCulture);
            }
        }
        
        public static string SystemConfigView_SelectProfile_Picker {
            get {
                return ResourceManager.GetString("SystemConfigView_SelectProfile_Picker", resourceCulture);
            }
        }
        
        public static string SystemConfigView_SelectSampleRate_Picker {
            get {
                return ResourceManager.GetString("SystemConfigView_SelectSampleRate_Picker", resourceCulture);
            }
        }
        
        public static string SystemConfigView_Software_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_Software_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_SystemConfiguration_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_SystemConfiguration_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_SystemInfo_Button {
            get {
                return ResourceManager.GetString("SystemConfigView_SystemInfo_Button", resourceCulture);
            }
        }
        
        public static string SystemConfigView_TurnOffDisplayInMins_Label {
            get {
                return ResourceManager.GetString("SystemConfigView_TurnOffDisplayInMins_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView_Update_Button {
            get {
                return ResourceManager.GetString("SystemConfigView_Update_Button", resourceCulture);
            }
        }
        
        public static string SystemConfigView_WaveformCaptureRate_AccessText {
            get {
                return ResourceManager.GetString("SystemConfigView_WaveformCaptureRate_AccessText", resourceCulture);
            }
        }
        
        public static string SystemConfigView_Yes {
            get {
                return ResourceManager.GetString("SystemConfigView_Yes", resourceCulture);
            }
        }
        
        public static string SystemConfigView125_GlobalSettings_Label {
            get {
                return ResourceManager.GetString("SystemConfigView125_GlobalSettings_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView139_Language_Label {
            get {
                return ResourceManager.GetString("SystemConfigView139_Language_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView142_DateTime_Label {
            get {
                return ResourceManager.GetString("SystemConfigView142_DateTime_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView205_Update_Button {
            get {
                return ResourceManager.GetString("SystemConfigView205_Update_Button", resourceCulture);
            }
        }
        
        public static string SystemConfigView209_Update_Button {
            get {
                return ResourceManager.GetString("SystemConfigView209_Update_Button", resourceCulture);
            }
        }
        
        public static string SystemConfigView50_Profile_Label {
            get {
                return ResourceManager.GetString("SystemConfigView50_Profile_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView66_LabelSettings_Label {
            get {
                return ResourceManager.GetString("SystemConfigView66_LabelSettings_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView80_Phase_Label {
            get {
                return ResourceManager.GetString("SystemConfigView80_Phase_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView83_Channel4_Label {
            get {
                return ResourceManager.GetString("SystemConfigView83_Channel4_Label", resourceCulture);
            }
        }
        
        public static string SystemConfigView86_Voltage_Label {
            get {
                return ResourceManager.GetString("SystemConfigView86_Voltage_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_Bootloader_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_Bootloader_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_CalDate_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_CalDate_Label", resourceCulture);
            }
        }

        public static string SystemInfoPage_couldNotFind {
            get {
                return ResourceManager.GetString("SystemInfoPage_couldNotFind", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_Cpld_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_Cpld_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_DspBoard_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_DspBoard_Label", resourceCulture);
            }
        }

        public static string SystemInfoPage_foundMessage {
            get {
                return ResourceManager.GetString("SystemInfoPage_foundMessage", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_IpmmBoard_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_IpmmBoard_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_Model_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_Model_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_Networking_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_Networking_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_No {
            get {
                return ResourceManager.GetString("SystemInfoPage_No", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_Pmm2IpAddress_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_Pmm2IpAddress_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_RestartServer_Button {
            get {
                return ResourceManager.GetString("SystemInfoPage_RestartServer_Button", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_Sn_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_Sn_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_SystemInfo_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_SystemInfo_Label", resourceCulture);
            }
        }

        public static string SystemInfoPage_UpdateLanguage {
            get {
                return ResourceManager.GetString("SystemInfoPage_UpdateLanguage", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_VpmmBoard_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_VpmmBoard_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_WebserverIpAddress_Label {
            get {
                return ResourceManager.GetString("SystemInfoPage_WebserverIpAddress_Label", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_Yes {
            get {
                return ResourceManager.GetString("SystemInfoPage_Yes", resourceCulture);
            }
        }
        
        public static string SystemInfoPage_YouNeedToRestart {
            get {
                return ResourceManager.GetString("SystemInfoPage_YouNeedToRestart", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnableCurrentFreqTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnableCurrentFreqTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnableCurrentMinMaxTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnableCurrentMinMaxTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnableCurrentTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnableCurrentTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnableFrequencyTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnableFrequencyTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnablePowerKvaPfTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnablePowerKvaPfTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnablePowerTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnablePowerTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnableTimerTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnableTimerTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnableVoltageFreqTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnableVoltageFreqTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnableVoltageMinMaxTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnableVoltageMinMaxTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_EnableVoltageTable_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_EnableVoltageTable_Label", resourceCulture);
            }
        }
        
        public static string TableSelectionPopup_SelectTablesToDisplay_Label {
            get {
                return ResourceManager.GetString("TableSelectionPopup_SelectTablesToDisplay_Label", resourceCulture);
            }
        }
        
        public static string TimePicker_SelectedTime {
            get {
                return ResourceManager.GetString("TimePicker_SelectedTime", resourceCulture);
            }
        }
        
        public static string TimerConfigView_Channel_Label {
            get {
                return ResourceManager.GetString("TimerConfigView_Channel_Label", resourceCulture);
            }
        }
        
        public static string TimerConfigView_Condition_Label {
            get {
                return ResourceManager.GetString("TimerConfigView_Condition_Label", resourceCulture);
            }
        }
        
        public static string TimerConfigView_Enabled_Label {
            get {
                return ResourceManager.GetString("TimerConfigView_Enabled_Label", resourceCulture);
            }
        }
        
        public static string TimerConfigView_Mode_Label {
            get {
                return ResourceManager.GetString("TimerConfigView_Mode_Label", resourceCulture);
            }
        }
        
        public static string TimerConfigView_Name_Label {
            get {
                return ResourceManager.GetString("TimerConfigView_Name_Label", resourceCulture);
            }
        }
        
        public static string TimerConfigView_Start_Label {
            get {
                return ResourceManager.GetString("TimerConfigView_Start_Label", resourceCulture);
            }
        }
        
        public static string TimerConfigView_Stop_Label {
            get {
                return ResourceManager.GetString("TimerConfigView_Stop_Label", resourceCulture);
            }
        }
        
        public static string TimerConfigView109_Condition_Label {
            get {
                return ResourceManager.GetString("TimerConfigView109_Condition_Label", resourceCulture);
            }
        }
        
        public static string TimerConfigView111_Channel_Label {
            get {
                return ResourceManager.GetString("TimerConfigView111_Channel_Label", resourceCulture);
            }
        }
        
        public static string TimerContentPage_SelectChannel {
            get {
                return ResourceManager.GetString("TimerContentPage_SelectChannel", resourceCulture);
            }
        }
        
        public static string TimerContentPage_SelectCondition {
            get {
                return ResourceManager.GetString("TimerContentPage_SelectCondition", resourceCulture);
            }
        }
        
        public static string TimerContentPage_SelectMode {
            get {
                return ResourceManager.GetString("TimerContentPage_SelectMode", resourceCulture);
            }
        }
        
        public static string TimerContentPage_SelectUnits {
            get {
                return ResourceManager.GetString("TimerContentPage_SelectUnits", resourceCulture);
            }
        }
        
        public static string TimerContentPage_Units_Label {
            get {
                return ResourceManager.GetString("TimerContentPage_Units_Label", resourceCulture);
            }
        }
        
        public static string TimerTableViewModel_Timer {
            get {
                return ResourceManager.GetString("TimerTableViewModel_Timer", resourceCulture);
            }
        }
        
        public static string UpdateFirmwareViewModel_SelectFirmware {
            get {
                return ResourceManager.GetString("UpdateFirmwareViewModel_SelectFirmware", resourceCulture);
            }
        }
        
        public static string UpdateProfileDlg_AreYouSureYouWishToUpdateTheCurrentProfile_Label {
            get {
                return ResourceManager.GetString("UpdateProfileDlg_AreYouSureYouWishToUpdateTheCurrentProfile_Label", resourceCulture);
            }
        }
        
        public static string UpdateSoftwareOrFirmwareDlg_UpdateSystem_SfButton {
            get {
                return ResourceManager.GetString("UpdateSoftwareOrFirmwareDlg_UpdateSystem_SfButton", resourceCulture);
            }
        }
        
        public static string WaveformChart_CurrentAxisLabel {
            get {
                return ResourceManager.GetString("WaveformChart_CurrentAxisLabel", resourceCulture);
            }
        }
        
        public static string WaveformChart_TimeAxisLabel {
            get {
                return ResourceManager.GetString("WaveformChart_TimeAxisLabel", resourceCulture);
            }
        }
        
        public static string WaveformChart_VoltageAxisLabel {
            get {
                return ResourceManager.GetString("WaveformChart_VoltageAxisLabel", resourceCulture);
            }
        }
        
        public static string WebTransferInfo_typeThisInfo {
            get {
                return ResourceManager.GetString("WebTransferInfo_typeThisInfo", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CheckForUpdateQuestion {
            get {
                return ResourceManager.GetString("CheckForUpdateQuestion", resourceCulture);
            }
        }
        
        public static string Hour {
            get {
                return ResourceManager.GetString("Hour", resourceCulture);
            }
        }
        
        public static string MainButton_Browes {
            get {
                return ResourceManager.GetString("MainButton_Browes", resourceCulture);
            }
        }
        
        public static string MainButton_Continue {
            get {
                return ResourceManager.GetString("MainButton_Continue", resourceCulture);
            }
        }
        
        public static string MainButton_Folder {
            get {
                return ResourceManager.GetString("MainButton_Folder", resourceCulture);
            }
        }
        
        public static string MainButton_Verify {
            get {
                return ResourceManager.GetString("MainButton_Verify", resourceCulture);
            }
        }
        
        public static string Minute {
            get {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }
        
        public static string NoText {
            get {
                return ResourceManager.GetString("NoText", resourceCulture);
            }
        }
        
        public static string NoText_Line1 {
            get {
                return ResourceManager.GetString("NoText_Line1", resourceCulture);
            }
        }
        
        public static string NoText_Line2 {
            get {
                return ResourceManager.GetString("NoText_Line2", resourceCulture);
            }
        }
        
        public static string NoText_Line3 {
            get {
                return ResourceManager.GetString("NoText_Line3", resourceCulture);
            }
        }
        
        public static string Seconds {
            get {
                return ResourceManager.GetString("Seconds", resourceCulture);
            }
        }
        
        public static string YesText {
            get {
                return ResourceManager.GetString("YesText", resourceCulture);
            }
        }
    }
}
