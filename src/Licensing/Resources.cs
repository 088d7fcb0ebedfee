/*
 * Typed accessors for localized strings. Each static property looks up its own key through one
 * ResourceManager. That manager is created on first use over a named resource set in this class's
 * assembly and reused afterwards. Culture, when set, is passed to every lookup; while it is null,
 * lookups follow the thread's current UI culture. LicenseViewModel reads its warnings, captions
 * and error text from here. AssemblyInfoAttribute at the end takes a string argument that its
 * constructor ignores.
 */
namespace Licensing {
    using System;
    
    
    /// <summary>
    ///   А класс ресурса со строгой типизацией для поиска локализованных строк и т. д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StringResources {
        
        /// <summary>
        /// Null until the first read of ResourceManager, which assigns it once and returns the same
        /// instance from then on.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, which makes GetString use the calling thread's CurrentUICulture for
        /// each lookup.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Instances carry no state; every member is static.
        /// </summary>
        internal StringResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals tests for null directly, without going through any equality
                // operator.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zallevio.Common.Applications.Resources.Applications", typeof(StringResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Affects every later lookup made through this class, including those already
                // bound in the view models. It does not change the thread's culture.
                resourceCulture = value;
            }
        }
        
        internal static string Connection_IsWorking_Warning {
            get {
                // Like each accessor below, this returns null when the key is found in neither the
                // requested culture nor any fallback culture.
                return ResourceManager.GetString("Connection_IsWorking_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        /// Format string. LicenseViewModel.Close passes the product name as argument 0.
        /// </summary>
        internal static string LicenseViewModelCloseWarning {
            get {
                return ResourceManager.GetString("LicenseViewModelCloseWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// Shown by OpenLicenseAgreement when the chosen agreement file does not exist.
        /// </summary>
        internal static string LicenseViewModelFile_Error {
            get {
                return ResourceManager.GetString("LicenseViewModelFile_Error", resourceCulture);
            }
        }
        
        /// <summary>
        /// Warning text for the Trial license status.
        /// </summary>
        internal static string LicenseViewModelWarning_ExceedTrialLimit {
            get {
                return ResourceManager.GetString("LicenseViewModelWarning_ExceedTrialLimit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Warning text for the Expired license status.
        /// </summary>
        internal static string LicenseViewModelWarning_Expired {
            get {
                return ResourceManager.GetString("LicenseViewModelWarning_Expired", resourceCulture);
            }
        }
        
        /// <summary>
        /// Shown for an Invalid license status and also when Apply finds a blank key or site
        /// message.
        /// </summary>
        internal static string LicenseViewModelWarning_Invalid {
            get {
                return ResourceManager.GetString("LicenseViewModelWarning_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        /// Format string used when ExpireDays exceeds the ConstantTable threshold. ExpireDays is
        /// argument 0.
        /// </summary>
        internal static string LicenseViewModelWarning_WillExpire_MoreDays {
            get {
                return ResourceManager.GetString("LicenseViewModelWarning_WillExpire_MoreDays", resourceCulture);
            }
        }
        
        /// <summary>
        /// Format string for counts at or below that threshold, also given ExpireDays as argument
        /// 0.
        /// </summary>
        internal static string LicenseViewModelWarning_WillExpire_OneDay {
            get {
                return ResourceManager.GetString("LicenseViewModelWarning_WillExpire_OneDay", resourceCulture);
            }
        }
        
        /// <summary>
        /// Window caption format. TitleCaption supplies the product name as argument 0.
        /// </summary>
        internal static string Licensing_Caption {
            get {
                return ResourceManager.GetString("Licensing_Caption", resourceCulture);
            }
        }
        
        internal static string OptionsViewModel_OptionTab_General {
            get {
                return ResourceManager.GetString("OptionsViewModel_OptionTab_General", resourceCulture);
            }
        }
        
        internal static string OptionsViewModel_OptionTab_Log {
            get {
                return ResourceManager.GetString("OptionsViewModel_OptionTab_Log", resourceCulture);
            }
        }
        
        internal static string OptionsViewModel_OptionTab_Simulation {
            get {
                return ResourceManager.GetString("OptionsViewModel_OptionTab_Simulation", resourceCulture);
            }
        }
        
        internal static string OptionViewModel_OptionTab_Log {
            get {
                return ResourceManager.GetString("OptionViewModel_OptionTab_Log", resourceCulture);
            }
        }
        
        internal static string OptionViewModel_OptionTab_OracleLicense {
            get {
                return ResourceManager.GetString("OptionViewModel_OptionTab_OracleLicense", resourceCulture);
            }
        }
        
        internal static string RestoreLayouts_Warning {
            get {
                return ResourceManager.GetString("RestoreLayouts_Warning", resourceCulture);
            }
        }
        
        internal static string SupportBundleInfoSavedMessage {
            get {
                return ResourceManager.GetString("SupportBundleInfoSavedMessage", resourceCulture);
            }
        }
        
        internal static string Version_Caption {
            get {
                return ResourceManager.GetString("Version_Caption", resourceCulture);
            }
        }
    }
    
    /// <summary>
    /// The constructor ignores its string argument and the type exposes no members. Code reading
    /// the attribute at run time can detect only its presence, not the text.
    /// </summary>
    internal class AssemblyInfoAttribute : global::System.Attribute {
        
        public AssemblyInfoAttribute(string str) {
        }
    }
}
