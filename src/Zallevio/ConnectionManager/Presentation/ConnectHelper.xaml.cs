/*
 * Declares two boolean dependency properties on a user control, both defaulting to false, so its
 * XAML and the surrounding views can bind to them; the control itself only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

using Zallevio.ConnectionManager.Interfaces;


namespace Zallevio.ConnectionManager.Presentation
{
    public partial class ConnectHelper : UserControl
    {
        #region NeedTestModel
        public static readonly DependencyProperty NeedTestModelProperty = 
            DependencyProperty.Register(
                "NeedTestModel", 
                typeof(bool), 
                typeof(ConnectHelper), 
                new PropertyMetadata(false)
            );
        
        /// <summary>
        /// Bindings and styles read and write this value through GetValue and SetValue directly, so
        /// any logic added to this wrapper would be bypassed by them.
        /// </summary>
        public bool NeedTestModel
        {
            get { return (bool)GetValue(NeedTestModelProperty); }
            set { SetValue(NeedTestModelProperty, value); }
        }
        #endregion
        
        #region IsConnectionDetailsInvalid
        static readonly DependencyProperty IsConnectionDetailsInvalidProperty = 
            DependencyProperty.Register(
                "IsConnectionDetailsInvalid", 
                typeof(bool), 
                typeof(ConnectHelper), 
                new PropertyMetadata(false)
            );

        public bool IsConnectionDetailsInvalid
        {
            get { return (bool)GetValue(IsConnectionDetailsInvalidProperty); }
            set { SetValue(IsConnectionDetailsInvalidProperty, value); }
        }
        #endregion

        public ConnectHelper()
        {
            InitializeComponent();
        }
        
    }
}
