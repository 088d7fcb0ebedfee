/*
 * Defines a user control with one bool dependency property, SQLListVisible, which defaults to
 * false and can be set directly or through bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zallevio.Module.Common.Presentation.UControl
{
    /// <summary>
    /// AWRPage UserControl
    /// </summary>
    public partial class AWRPage : System.Windows.Controls.UserControl
    {
        #region Dependency Properties 

        /// <summary>
        /// SQL List Visiable DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SQLListVisibleProperty = DependencyProperty.Register("SQLListVisible", typeof(bool), typeof(AWRPage), new PropertyMetadata(false));

        #endregion

        #region Public Properties

        /// <summary>
        /// SQL List Visiable DependencyProperty
        /// </summary>
        public bool SQLListVisible
        {
            // Reads through the dependency property system, so values from bindings, styles or
            // SetValue all show up here, and an unset property yields the false default from its
            // metadata.
            get { return (bool)GetValue(SQLListVisibleProperty); }
            set { SetValue(SQLListVisibleProperty, value); }
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AWRPage()
        {
            // Loads the control's markup, which creates its named elements and bindings.
            this.InitializeComponent();
        }

        #endregion
    }
}
