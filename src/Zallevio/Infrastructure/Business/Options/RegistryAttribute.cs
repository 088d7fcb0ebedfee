/*
 * Marks a property with a registry key and a default value, and checks both as soon as the
 * attribute is constructed. When refresh is true, the supplied default is discarded and
 * UseDynamicDefaultValue is set instead. After construction succeeds, DefaultValue is null only
 * when UseDynamicDefaultValue is true.
 */
using System;
using Zallevio.Common.Business;
namespace Zallevio.Infrastructure.Business.Options
{
    /// <summary>
    /// Klasse zur Unterstützung des Options Registry Services<br/>
    /// Definiert die Eigenschaften eig473 Properties<br/>
    /// <see cref="T:Zallevio.Infrastructure.Business.Options.RegistryExtensions"/>
    /// </summary>
    /// <seealso cref="T:System.Attribute"/>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class RegistryAttribute : Attribute
    {
        #region =========================================  Konstruktor  =========================================

        public RegistryAttribute(string aRegisterKey, object defaultValue, bool refresh = false)
        {
            RegisterKey = aRegisterKey;
            DefaultValue = defaultValue;
            UseDynamicDefaultValue = refresh;
            // Refresh overrides whatever default was passed. For example, ("Key", 5, true) ends up
            // with DefaultValue null.
            if (refresh)
                DefaultValue = null;

            // Fehlerhafte Instanzierung
            if (!( InternalCheck() ))
            {
                // Attribute constructors run when the attribute is read through reflection, so an
                // invalid declaration fails there and not at compile time.
                throw new Exception("RegistryAttribute - RegistryKey - DefaultValue entsprechen nicht den Regeln");
            }
        }

        #endregion
        #region ==========================================  Guts  ===========================================

        private bool InternalCheck()
        {
            // ("Key", null, false) fails, ("Key", null, true) passes, and ("", 5, false) fails.
            if (string.IsNullOrEmpty(RegisterKey) || ( (!UseDynamicDefaultValue) && (DefaultValue == null) ))
                return false;
            return true;
        }

        #endregion
        #region =======================================  Eigenschaften =======================================
        public string RegisterKey { get; }

        public object DefaultValue { get; }

        public bool UseDynamicDefaultValue { get; }
        
        #endregion
    }
}
