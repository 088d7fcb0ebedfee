/*
 * Lets any element carry an arbitrary key object, null by default, with no change callback; how
 * the key is used is up to whoever reads it.
 */
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.VisualElements;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Zallevio.Module.Common.Presentation.Extensions
{
    public class TabbedGroupChildrenExtensions
    {
           /// <summary> 
          /// Identifier field 
          /// </summary> 
        public static readonly DependencyProperty KeyProperty = DependencyProperty.RegisterAttached("Key",
            typeof(object), typeof(TabbedGroupChildrenExtensions), new PropertyMetadata(null));

        /// <summary>
        /// Returns null for elements whose key was never set.
        /// </summary>
        public static object GetKey(DependencyObject obj)
        { 
            return obj.GetValue(KeyProperty); 
        } 

        public static void SetKey(DependencyObject obj, object value) 
        { 
            obj.SetValue(KeyProperty, value); 
        } 
    }
}
