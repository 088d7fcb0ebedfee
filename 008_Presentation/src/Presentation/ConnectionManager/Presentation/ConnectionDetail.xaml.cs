using System.Windows;
using System.Windows.Controls;
using Zallevio.ConnectionManager.Interfaces;

namespace Zallevio.ConnectionManager.Presentation
{
    public partial class ConnectionDetail : UserControl
    {
        #region NeedDetail
        public static readonly DependencyProperty NeedDetailProperty = DependencyProperty.Register("NeedDetail", typeof(bool), typeof(ConnectionDetail), new PropertyMetadata(false));
        public bool NeedDetail
        {
            get { return (bool)GetValue(NeedDetailProperty); }
            set { SetValue(NeedDetailProperty, value); }
        }
        #endregion

        public ConnectionDetail()
        {
            InitializeComponent();
        }
    }
}
