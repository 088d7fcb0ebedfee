/*
 * Code-behind for the SGAPage view. It adds one boolean dependency property, SQLListVisible, that
 * can be set or bound from outside.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Zallevio.Module.Common.Presentation.UControl
{
    /// <summary>
    /// SGAPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SGAPage : UserControl
    {
        /// <summary>
        /// The value defaults to false until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty SQLListVisibleProperty =
          DependencyProperty.Register("SQLListVisible", typeof(bool), typeof(SGAPage), new PropertyMetadata(false));

        public SGAPage()
        {
            InitializeComponent();
        }

        public bool SQLListVisible
        {
            get { return (bool)GetValue(SQLListVisibleProperty); }
            set { SetValue(SQLListVisibleProperty, value); }
        }
	}
}
