namespace ConnectionManager.Services {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PickerResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PickerResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zallevio.ConnectionManager.Applications.Resources.Resources", typeof(PickerResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ConnectionManagerMergeConfirmText {
            get {
                return ResourceManager.GetString("ConnectionManagerMergeConfirmText", resourceCulture);
            }
        }

        internal static string ConnectionManagerUpdateWarningText {
            get {
                return ResourceManager.GetString("ConnectionManagerUpdateWarningText", resourceCulture);
            }
        }

        internal static string ConnectionPasswordNull {
            get {
                return ResourceManager.GetString("ConnectionPasswordNull", resourceCulture);
            }
        }

        internal static string ConnectSuccess {
            get {
                return ResourceManager.GetString("ConnectSuccess", resourceCulture);
            }
        }

        internal static string DataBaseVersion_NotSupported {
            get {
                return ResourceManager.GetString("DataBaseVersion_NotSupported", resourceCulture);
            }
        }

        internal static string DeleteConnectionConfirmation {
            get {
                return ResourceManager.GetString("DeleteConnectionConfirmation", resourceCulture);
            }
        }

        internal static string WaitForConnect {
            get {
                return ResourceManager.GetString("WaitForConnect", resourceCulture);
            }
        }

        internal static string WarningText_DeleteConnection {
            get {
                return ResourceManager.GetString("WarningText_DeleteConnection", resourceCulture);
            }
        }
    }
}
