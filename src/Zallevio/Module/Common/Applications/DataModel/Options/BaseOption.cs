/*
 * Persists option objects by reflection. Each public property that carries a RegistryAttribute is
 * read from or written to an IRegistryStore under the attribute's RegisterKey. Load, ResetDefault,
 * Save, Update and Clone all loop over that same set of tagged properties. The constructor calls
 * the virtual SubRegistryKey and GetDynamicDefaultVaules, so subclass overrides run before the
 * subclass constructor body and must not depend on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Waf.Foundation;
using App.StrongName;
using Zallevio.Infrastructure.Business.Options;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.Module.Common.Applications.DataModel.Options
{
    public abstract class BaseOption : Model, ICloneable, IBaseOption
    {
        Dictionary<string, object> dynamicDefaultValues;
        private IRegistryStore OptionProvider { get; }
        public abstract bool IsFullFilled { get; }

        public BaseOption()
        {
            IsEnable = true;
            // The store gets a flag that is true when the packed value is nonzero, plus the
            // subclass's sub-key, which is null unless overridden.
            OptionProvider = new RegistryStore(PackedData.ReadInt(384) != 0, SubRegistryKey);

            // This is null unless a subclass overrides GetDynamicDefaultVaules. Any property whose
            // attribute asks for a dynamic default therefore needs the override, or the
            // SingleOrDefault calls below receive null.
            dynamicDefaultValues = GetDynamicDefaultVaules();
        }

        protected virtual string SubRegistryKey
        {
            get
            {
                return null;
            }
        }

        protected virtual Dictionary<string, object> GetDynamicDefaultVaules()
        {
            return null;
        }

        public virtual void Load()
        {
            var pros = GetType().GetProperties().Where(mb => mb.IsDefined(typeof(RegistryAttribute)));

            foreach (var pro in pros)
            {
                var attr = pro.GetCustomAttribute<RegistryAttribute>(true);
                object defaultValue = null;
                if (attr.UseDynamicDefaultValue)
                {
                    // Dictionary keys are unique, so SingleOrDefault cannot throw on duplicates. A
                    // missing key yields a default pair whose Value is null.
                    defaultValue = dynamicDefaultValues.SingleOrDefault(caa => caa.Key == pro.Name).Value;
                }
                else
                {
                    defaultValue = attr.DefaultValue;
                }

                var value = OptionProvider.GetValue(attr.RegisterKey, defaultValue, true);

                // Stored values are converted from their text before SetValue. For example,
                // "Error" becomes LogLevel.Error and "True" becomes true. Other types must already
                // come back as the property's type.
                if (pro.PropertyType.IsEnum)
                {
                    value = Enum.Parse(pro.PropertyType, value.ToString());
                }
                else if (pro.PropertyType == typeof(bool))
                {
                    value = bool.Parse(value.ToString());
                }

                pro.SetValue(this, value);
            }
        }

        public virtual void ResetDefault()
        {
            var pros = GetType().GetProperties().Where(mb => mb.IsDefined(typeof(RegistryAttribute)));

            foreach (var pro in pros)
            {
                var attr = pro.GetCustomAttribute<RegistryAttribute>(true);
                object defaultValue = null;
                if (attr.UseDynamicDefaultValue)
                {
                    defaultValue = dynamicDefaultValues.SingleOrDefault(caa => caa.Key == pro.Name).Value;
                }
                else
                {
                    defaultValue = attr.DefaultValue;
                }


                // Sets the defaults in memory only, with no conversion, so each default must
                // already have the property's type. Call Save to write them to the store.
                pro.SetValue(this, defaultValue);
            }
        }

        public virtual void Save()
        {

            var props = GetType().GetProperties().Where(mb => mb.IsDefined(typeof(RegistryAttribute)));

            this.Save(props);
        }

        /// <summary>
        /// Persists a single tagged property. It throws ArgumentException when the named property
        /// has no RegistryAttribute.
        /// </summary>
        protected void Save(string aPropertyName)
        {

            var prop = GetType().GetProperty(aPropertyName);

            if (!prop.IsDefined(typeof(RegistryAttribute)))
            {
                throw new ArgumentException("Property should define attribute - RegistryAttribute", aPropertyName);
            }

            this.Save(new List<PropertyInfo>() { prop });
        }


        private void Save(IEnumerable<PropertyInfo> aProperitis)
        {

            if (CollectionHelper.IsNullOrEmpty(aProperitis))
            {
                return;
            }

            foreach (var prop in aProperitis)
            {
                var attr = prop.GetCustomAttribute<RegistryAttribute>(true);

                var value = prop.GetValue(this);

                // The property's value is written as it is, with no conversion to text.
                OptionProvider.SetValue(attr.RegisterKey, value);
            }


        }

        #region ICloneable 成员

        public virtual object Clone()
        {
            // Needs a public parameterless constructor. The new instance builds its own store and
            // dynamic defaults, and then only the tagged values and IsEnable are copied over.
            var obj = (BaseOption)Activator.CreateInstance(GetType());

            obj.Update(this);
            obj.IsEnable = IsEnable;


            return obj;
        }

        #endregion

        public virtual void Update(IBaseOption aObj)
        {
            // The runtime types must match exactly, so even a base or derived option type is
            // rejected.
            if (GetType() != aObj.GetType())
            {
                throw new ArgumentException("Cant Update Other Type Options");
            }

            var pros = GetType().GetProperties().Where(mb => mb.IsDefined(typeof(RegistryAttribute)));

            foreach (var pro in pros)
            {
                var attr = pro.GetCustomAttribute<RegistryAttribute>(true);
                var value = pro.GetValue(aObj);

                pro.SetValue(this, value);
            }
        }

        /// <summary>
        /// Starts as false, but the constructor sets it to true, and from outside it can only be
        /// copied through Clone.
        /// </summary>
        private bool isEnable = false;

        public bool IsEnable
        {
            get
            {
                return this.isEnable;
            }
            protected set
            {
                if (value != this.isEnable)
                {
                    this.SetProperty(ref this.isEnable, value, "IsEnable");
                }
            }
        }
    }
}
