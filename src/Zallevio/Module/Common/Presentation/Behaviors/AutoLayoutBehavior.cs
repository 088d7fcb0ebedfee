/*
 * Saves and restores the DevExpress layout of the element it is attached to. On attach it hooks
 * the element's Loaded and Unloaded events and the Closing event of the window above it. Loaded
 * restores from a per-user file named after the element's SerializationID, or else from the
 * default layout file named by DefaultLayout. Unloaded and window closing write the layout back to
 * the per-user file. A change to RestoreLayoutTrigger on the behavior reloads the default layout.
 */
using System;
using System.Windows;
using System.IO;
using System.Windows.Interactivity;
using System.ComponentModel;
using DevExpress.Xpf.Core.Serialization;
using BindingConverters;

namespace Zallevio.Module.Common.Presentation.Behaviors
{
    public class AutoLayoutBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Name of the default layout file, without directory or extension. RestoreDefaultLayout
        /// reads it from the behavior instance itself, not from the element.
        /// </summary>
        public static readonly DependencyProperty DefaultLayoutProperty =
            DependencyProperty.RegisterAttached("DefaultLayout", typeof(string), typeof(AutoLayoutBehavior), new PropertyMetadata());

        /// <summary>
        /// Only a change of value matters: any change on this behavior instance reloads the default
        /// layout, and the value itself is never read.
        /// </summary>
        public static readonly DependencyProperty RestoreLayoutTriggerProperty =
            DependencyProperty.RegisterAttached("RestoreLayoutTrigger", typeof(object), typeof(AutoLayoutBehavior), new PropertyMetadata());

        /// <summary>
        /// Passed to DXSerializer on both save and restore, so a saved file is read back under the
        /// same application name.
        /// </summary>
        private static readonly string FAppName = "emAutoLayoutControlAppName";

        /// <summary>
        /// Kept so that OnDetaching can unhook Closing from the same window that was hooked.
        /// </summary>
        private Window mParentForm = null;

        protected override void OnAttached()
        {
            // StoreLayoutMode.All makes DXSerializer store all of the element's layout properties.
            AssociatedObject.SetValue(DXSerializer.StoreLayoutModeProperty, StoreLayoutMode.All);
            AssociatedObject.Loaded += new RoutedEventHandler(AssociatedObject_Loaded);
            AssociatedObject.Unloaded += new RoutedEventHandler(AssociatedObject_Unloaded);
            // If no Window is found by walking the Parent chain, the application's MainWindow is
            // used instead.
            mParentForm = FindParentWindow(AssociatedObject);

            if (mParentForm != null)
            {
                mParentForm.Closing += new CancelEventHandler(ParentWin_Closing);
            }

            DependencyPropertyDescriptor.FromProperty(RestoreLayoutTriggerProperty, typeof(AutoLayoutBehavior)).AddValueChanged(this, OnRestoreLayoutTriggerChanged);

        }

        /// <summary>
        /// Recursively follows the logical Parent chain and returns the first Window it finds.
        /// Reaching an element with no parent returns Application.Current.MainWindow.
        /// </summary>
        private Window FindParentWindow(FrameworkElement wControl)
        {
            var parent = wControl.Parent;

            if (parent == null)
            {
                return Application.Current.MainWindow;
            }

            if (parent is Window)
            {
                return parent as Window;
            }

            return FindParentWindow(parent as FrameworkElement);
        }

        protected override void OnDetaching()
        {
            // Removing new delegate instances works because delegates compare equal by target and
            // method.
            AssociatedObject.Loaded -= new RoutedEventHandler(AssociatedObject_Loaded);
            AssociatedObject.Unloaded -= new RoutedEventHandler(AssociatedObject_Unloaded);

            if (mParentForm != null)
            {
                mParentForm.Closing -= new CancelEventHandler(ParentWin_Closing);
            }

            DependencyPropertyDescriptor.FromProperty(RestoreLayoutTriggerProperty, typeof(AutoLayoutBehavior)).RemoveValueChanged(this, OnRestoreLayoutTriggerChanged);
        }

        private void ParentWin_Closing(object sender, CancelEventArgs e)
        {
            // Unhooked first so that the Unloaded raised while the window closes does not save the
            // layout a second time.
            AssociatedObject.Unloaded -= new RoutedEventHandler(AssociatedObject_Unloaded);

            SaveLayout(AssociatedObject, GetFileName(AssociatedObject));

            // Detach runs OnDetaching, which releases the remaining event hooks.
            base.Detach();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveLayout(AssociatedObject, GetFileName(AssociatedObject));
        }

        private void OnRestoreLayoutTriggerChanged(object d, EventArgs e)
        {
            RestoreDefaultLayout();
        }

        /// <summary>
        /// A saved per-user file takes precedence. The default layout is used only when no per-user
        /// file exists yet.
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var wControl = (DependencyObject)sender;

            string fileName = GetFileName(wControl);

            if (File.Exists(fileName))
            {
                RestoreLayout(wControl, fileName);
            }
            else
            {
                RestoreDefaultLayout();
            }
        }

        #region Common

        public static string GetDefaultLayout(DependencyObject obj)
        {
            return (string)obj.GetValue(DefaultLayoutProperty);
        }

        public static void SetDefaultLayout(DependencyObject obj, string value)
        {
            obj.SetValue(DefaultLayoutProperty, value);
        }

        public static object GetRestoreLayoutTrigger(DependencyObject obj)
        {
            return obj.GetValue(RestoreLayoutTriggerProperty);
        }

        public static void SetRestoreLayoutTrigger(DependencyObject obj, object value)
        {
            obj.SetValue(RestoreLayoutTriggerProperty, value);
        }

        private static void SaveLayout(DependencyObject d, string fileName)
        {
            try
            {
                // FileMode.Create truncates any earlier file, so no bytes from a longer old layout
                // remain.
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    stream.Position = 0;
                    // Nested objects are aggregated on save, while RestoreLayout accepts none.
                    DXSerializer.Serialize(d, stream, FAppName, new DXOptionsLayout { AcceptNestedObjects = AcceptNestedObjects.AggregateResults });
                    stream.Flush();
                }
            }
            catch (Exception ex)
            {
                // The error is shown to the user and swallowed. Only when a debugger is attached
                // is it rethrown.
                EMMessageBox.Instance.ShowError(ex, EMMessageCode.EMAutoLayoutControlSaveError, string.Empty);

                if (System.Diagnostics.Debugger.IsAttached)
                {
                    throw;
                }
            }
        }

        private static void RestoreLayout(DependencyObject d, string fileName)
        {
            try
            {
                DXSerializer.Deserialize(d, fileName, FAppName, new DXOptionsLayout { AcceptNestedObjects = AcceptNestedObjects.Nothing });
            }
            catch (Exception ex)
            {
                EMMessageBox.Instance.ShowError(ex, EMMessageCode.EMAutoLayoutControlRestoreError, string.Empty);

                if (System.Diagnostics.Debugger.IsAttached)
                {
                    throw;
                }
            }
        }

        private void RestoreDefaultLayout()
        {
            string directoryPath = System.IO.Path.Combine(CommonLogFile.APPLICATIONPATH, Constants.ModuleConstants.LAYOUTDIRECTORY, GetDefaultLayout(this) + Constants.ModuleConstants.FILEEXT);

            if (!File.Exists(directoryPath))
            {
                // A missing default file is only reported as information, and the current layout
                // stays as it is.
                EMMessageBox.Instance.ShowInformation(string.Format(Properties.Resources.EMAutoLayoutControlNotFindError, directoryPath), EMMessageCode.EMAutoLayoutControlNotFindError, string.Empty);
            }
            else
            {
                RestoreLayout(AssociatedObject, directoryPath);
            }
        }

        /// <summary>
        /// DirectoryCode + FileName + File Extention 
        /// </summary>
        /// <returns></returns>
        private static string GetFileName(DependencyObject d)
        {
            object serializationId = d.GetValue(DXSerializer.SerializationIDProperty);
            // A null or empty ID throws, and the Loaded, Unloaded and Closing handlers do not
            // catch this.
            if (serializationId == null || serializationId.ToString() == "")
            {
                throw new ArgumentException("SerializationID가 셋팅되지 않았습니다");
            }
            // For example, a SerializationID of OrderGrid gives MYDOCUMENTFILEPATH combined with
            // OrderGrid plus FILEEXT.
            return System.IO.Path.Combine(CommonLogFile.MYDOCUMENTFILEPATH, serializationId.ToString() + Constants.ModuleConstants.FILEEXT);
        }

        #endregion
    }
}
