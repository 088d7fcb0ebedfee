#pragma warning disable 1591

namespace Zallevio.SQLTuning.Presentation {
    #pragma warning disable 0105
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Docking;
    using Zallevio.SQLTuning.Applications.Views;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Shell;
    using System.Windows.Threading;
    
    
    /// <summary>
    /// TestRunSelectedSetting
    /// </summary>
    [System.ComponentModel.Composition.PartCreationPolicyAttribute(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    [System.ComponentModel.Composition.ExportAttribute(typeof(ITestRunSelectedSettingView))]
    public class TestRunSelectedSetting : System.Windows.Window, ITestRunSelectedSettingView, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.ListView TestRunList;
        
        internal System.Windows.Controls.ListView SettingsList;
        
        internal System.Windows.Controls.ListViewItem DefaultListItem;
        
        internal System.Windows.Controls.ListView SelectionList;
        
        internal System.Windows.Controls.RadioButton SelectionRadio;
        
        internal System.Windows.Controls.Button ConfirmButton;
        
        private bool _contentLoaded;
        
        public TestRunSelectedSetting() {
            this.InitializeComponent();
            this.ConfirmButton.AddHandler(Button.ClickEvent, new RoutedEventHandler(this.OkButton_Click));
        }
        
        public System.Nullable<bool> ShowDialog(object owner) {
            this.Owner = owner as System.Windows.Window;
            return this.ShowDialog();
        }
        
        private void OkButton_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = true;
        }
        
        private void StopCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e) {
            this.Close();
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zallevio.SQLTuning;component/src/zallevio/sqltuning/presentation/testrunselectedsetting.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\Views\TestRunSelectedSetting.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 12 "..\..\Views\TestRunSelectedSetting.xaml"
            ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.StopCommandBinding_Executed);
            
            #line default
            #line hidden
            return;
            case 2:
            this.TestRunList = ((System.Windows.Controls.ListView)(target));
            return;
            case 3:
            this.SettingsList = ((System.Windows.Controls.ListView)(target));
            return;
            case 4:
            this.DefaultListItem = ((System.Windows.Controls.ListViewItem)(target));
            return;
            case 5:
            this.SelectionList = ((System.Windows.Controls.ListView)(target));
            return;
            case 6:
            this.SelectionRadio = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 7:
            this.ConfirmButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
        
        event System.EventHandler Zallevio.SQLTuning.Applications.Views.ITestRunSelectedSettingView.Closed {
            add {
                this.Closed += value;
            }
            remove {
                this.Closed -= value;
            }
        }
        object System.Waf.Applications.IView.DataContext {
            get {
                return this.DataContext;
            }
            set {
                this.DataContext = value;
            }
        }
    }
}

#pragma warning restore 1591
