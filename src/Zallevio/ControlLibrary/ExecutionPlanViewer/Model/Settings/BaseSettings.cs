/*
 * Holds display settings (font name, size, colour string and bold flag) whose setters raise a
 * change notification only when the value really changes. Update copies each writable public
 * property from another settings object by reflection. When the source value equals the result of
 * GetTypeDefaultValue for that property type, Update uses the property's DefaultValue attribute
 * instead. Reset writes each DefaultValue attribute back onto its property. Both methods walk the
 * runtime type's properties, so properties declared in subclasses take part too.
 */
namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings
{
    using System;
    using System.Linq;
    using System.Reflection;
    using Zallevio.ControlLibrary.Common;
    using Zallevio.ControlLibrary.Common.Utils;

    [Serializable]
    public abstract class BaseSettings : BaseNotifyPropertyChanged
    {
        #region Fields

        string FDisplayFont;
        double FFontSize;
        string FForeColor_RGB;
        bool? FIsBold;

        #endregion

        #region Properties

        public abstract string Name { get; }

        [System.ComponentModel.DefaultValue("Consolas")]
        public virtual string DisplayFont
        {
            get { return FDisplayFont; }
            set
            {
                // Skipping equal values means repeated writes, such as those made by Update or
                // Reset, raise no PropertyChanged event.
                if (value != FDisplayFont)
                {
                    FDisplayFont = value;
                    NotifyPropertyChanged("DisplayFont");
                }
            }
        }

        [System.ComponentModel.DefaultValue(12)]
        public virtual double FontSize
        {
            get { return FFontSize; }
            set
            {
                if (value != FFontSize)
                {
                    FFontSize = value;
                    NotifyPropertyChanged("FontSize");
                }
            }
        }

        public virtual string ForeColor_RGB
        {
            get { return FForeColor_RGB; }
            set
            {
                if (value != FForeColor_RGB)
                {
                    FForeColor_RGB = value;
                    NotifyPropertyChanged("ForeColor_RGB");
                }
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public virtual bool? IsBold
        {
            get { return FIsBold; }
            set
            {
                if (value != FIsBold)
                {
                    FIsBold = value;
                    NotifyPropertyChanged("IsBold");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// aSettings must expose every property of this object's runtime type, because GetValue
        /// reads each one from it.
        /// </summary>
        public void Update(BaseSettings aSettings)
        {
            PropertyInfo[] props = GetType().GetProperties();
            for (int i = 0; i < props.Length; i++)
            {
                PropertyInfo prop = props[i];
                // Get-only properties such as Name are skipped.
                if (prop.CanWrite)
                {
                    object value = prop.GetValue(aSettings);
                    object defValue = prop.PropertyType.GetTypeDefaultValue();
                    // For example, if the default comes back as 0.0 for double, a source FontSize
                    // of 0 becomes 12 and a FontSize of 14 is copied unchanged.
                    if (AreObjectsEqual(value, defValue))
                    {
                        System.ComponentModel.DefaultValueAttribute attr =
                            prop.GetCustomAttributes(false).SingleOrDefault(a => a.GetType() == typeof(System.ComponentModel.DefaultValueAttribute))
                            as System.ComponentModel.DefaultValueAttribute;
                        // A property without the attribute, such as ForeColor_RGB, keeps its
                        // current value when the source holds the default.
                        if (attr != null)
                        {
                            prop.SetValue(this, attr.Value);
                        }
                    }
                    else
                    {
                        prop.SetValue(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// Two nulls count as equal and one null as unequal. Otherwise the boxed values' Equals
        /// decides, so a boxed int never equals a boxed double.
        /// </summary>
        static bool AreObjectsEqual(object aObj1, object aObj2)
        {
            return aObj1 == null || aObj2 == null ? aObj1 == aObj2 : aObj2.Equals(aObj1);
        }

        public virtual void Reset()
        {
            PropertyInfo[] props = GetType().GetProperties();
            for (int i = 0; i < props.Length; i++)
            {
                PropertyInfo prop = props[i];
                // Properties without a DefaultValue attribute, such as ForeColor_RGB, are left as
                // they are.
                object attr = prop.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), false).SingleOrDefault();
                if (attr != null)
                {
                    prop.SetValue(this, ((System.ComponentModel.DefaultValueAttribute)attr).Value);
                }
            }
        }

        #endregion
    }
}
