namespace ZoteroAddin.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.4.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Word")]
        public string ProgName {
            get {
                return ((string)(this["ProgName"]));
            }
            set {
                this["ProgName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsd=\"http://www.w3.org/2001" +
            "/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <string>中文</" +
            "string>\r\n  <string>英文</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection DocLangList {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["DocLangList"]));
            }
            set {
                this["DocLangList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ProgNameID {
            get {
                return ((int)(this["ProgNameID"]));
            }
            set {
                this["ProgNameID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("中文")]
        public string DocLang {
            get {
                return ((string)(this["DocLang"]));
            }
            set {
                this["DocLang"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsFullWidth {
            get {
                return ((bool)(this["IsFullWidth"]));
            }
            set {
                this["IsFullWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoColor {
            get {
                return ((bool)(this["AutoColor"]));
            }
            set {
                this["AutoColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <string>Zotero 红框搜索模式</string>
  <string>Zotero 典型对话模式</string>
  <string>主界面点选插入模式</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection InsertModelList {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["InsertModelList"]));
            }
            set {
                this["InsertModelList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("主界面点选插入模式")]
        public string InsertMode {
            get {
                return ((string)(this["InsertMode"]));
            }
            set {
                this["InsertMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <string>定位文献条目</string>
  <string>定位文献PDF</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection OneClickingPositionList {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["OneClickingPositionList"]));
            }
            set {
                this["OneClickingPositionList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("定位文献条目")]
        public string OneClickingPosition {
            get {
                return ((string)(this["OneClickingPosition"]));
            }
            set {
                this["OneClickingPosition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsArchiving {
            get {
                return ((bool)(this["IsArchiving"]));
            }
            set {
                this["IsArchiving"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoHidden {
            get {
                return ((bool)(this["AutoHidden"]));
            }
            set {
                this["AutoHidden"] = value;
            }
        }
    }
}
