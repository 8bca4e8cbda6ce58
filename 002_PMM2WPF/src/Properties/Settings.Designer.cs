namespace PMM2.WPF.Properties {
    
    
    /// <summary>
    ///   The program's user settings (saved per user by the .NET settings provider). A blank
    ///   culture falls back to the language's own culture in LangueSettings.GetCulture.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EnglishCulture {
            get {
                return ((string)(this["EnglishCulture"]));
            }
            set {
                this["EnglishCulture"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string esCulture {
            get {
                return ((string)(this["esCulture"]));
            }
            set {
                this["esCulture"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string frCuture {
            get {
                return ((string)(this["frCuture"]));
            }
            set {
                this["frCuture"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string deCulture {
            get {
                return ((string)(this["deCulture"]));
            }
            set {
                this["deCulture"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string zhCulture {
            get {
                return ((string)(this["zhCulture"]));
            }
            set {
                this["zhCulture"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastSerialNumber {
            get {
                return ((string)(this["LastSerialNumber"]));
            }
            set {
                this["LastSerialNumber"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastUsedProfile {
            get {
                return ((string)(this["LastUsedProfile"]));
            }
            set {
                this["LastUsedProfile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ConfigProfileStoreJson {
            get {
                return ((string)(this["ConfigProfileStoreJson"]));
            }
            set {
                this["ConfigProfileStoreJson"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecordingFileName {
            get {
                return ((string)(this["RecordingFileName"]));
            }
            set {
                this["RecordingFileName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SnapshotFileName {
            get {
                return ((string)(this["SnapshotFileName"]));
            }
            set {
                this["SnapshotFileName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double CapturePeriodSeconds {
            get {
                return ((double)(this["CapturePeriodSeconds"]));
            }
            set {
                this["CapturePeriodSeconds"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3600")]
        public double MaxTimeSeconds {
            get {
                return ((double)(this["MaxTimeSeconds"]));
            }
            set {
                this["MaxTimeSeconds"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MaxTimeUnits {
            get {
                return ((int)(this["MaxTimeUnits"]));
            }
            set {
                this["MaxTimeUnits"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250000000")]
        public int RecordingMaxFileSize {
            get {
                return ((int)(this["RecordingMaxFileSize"]));
            }
            set {
                this["RecordingMaxFileSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int RecordingMaxNumberOfFiles {
            get {
                return ((int)(this["RecordingMaxNumberOfFiles"]));
            }
            set {
                this["RecordingMaxNumberOfFiles"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsImageCaptureEnabled {
            get {
                return ((bool)(this["IsImageCaptureEnabled"]));
            }
            set {
                this["IsImageCaptureEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsDataCaptureEnabled {
            get {
                return ((bool)(this["IsDataCaptureEnabled"]));
            }
            set {
                this["IsDataCaptureEnabled"] = value;
            }
        }
    }
}
