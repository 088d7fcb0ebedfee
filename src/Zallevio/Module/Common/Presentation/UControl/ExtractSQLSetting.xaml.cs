/*
 * Declares two bindable dependency properties for the settings view: a DataSource object and a
 * ChangeConnectionCommand. Callers set them from XAML or code, and the markup can bind to them.
 * The code-behind has no logic beyond InitializeComponent, so all behavior comes from the markup
 * and from what callers put into these properties.
 */
using System.Windows;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using System.Windows.Controls;
using System;
using System.Waf.Foundation;
using System.Waf.Applications;
using System.Windows.Input;

namespace Zallevio.Module.Common.Presentation.UControl
{
    /// <summary>
    /// ExtractSQLSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExtractSQLSetting : UserControl
    {
        public ExtractSQLSetting()
        {
            this.InitializeComponent();
        }

        #region dependency propety

        /// <summary>
        /// Typed as object with a null default, so any data source can be bound. Nothing here
        /// checks its type.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
        DependencyProperty.Register("DataSource", typeof(object), typeof(ExtractSQLSetting), new PropertyMetadata(null));


        /// <summary>
        /// Holds an ICommand, null by default, so no command is present until one is assigned.
        /// </summary>
        public static readonly DependencyProperty ChangeConnectionCommandProperty =
            DependencyProperty.Register("ChangeConnectionCommand", typeof(ICommand), typeof(ExtractSQLSetting), new PropertyMetadata(null));

        #endregion

        #region property

        public object DataSource
        {
            get { return (Object)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public ICommand ChangeConnectionCommand
        {
            get { return (ICommand)GetValue(ChangeConnectionCommandProperty); }
            set { SetValue(ChangeConnectionCommandProperty, value); }
        }

        #endregion
	}
}
