#pragma warning disable 1591

namespace Zallevio.SQLTuning.Presentation {
    #pragma warning disable 0105
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Docking;
    using Zallevio.SQLTuning.Applications.Views;
    using DevExpress.Xpf.LayoutControl;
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
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Shell;
    using System.Windows.Threading;
    using System.Windows;
    
    
    /// <summary>
    /// CompareTuningSimulationWindow
    /// </summary>
    [System.ComponentModel.Composition.ExportAttribute(typeof(ICompareTuningSimulationView))]
    [System.ComponentModel.Composition.PartCreationPolicyAttribute(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class CompareTuningSimulationWindow : System.Windows.Window, ICompareTuningSimulationView, System.Windows.Markup.IComponentConnector {
        
        internal DevExpress.Xpf.LayoutControl.LayoutGroup RootGroup;
        
        internal DevExpress.Xpf.LayoutControl.LayoutItem GridLayoutItem;
        
        internal Zallevio.Common.Presentation.Control.GridControlEx ResultGrid;
        
        internal DevExpress.Xpf.LayoutControl.LayoutItem PlanLayoutItem;
        
        internal Zallevio.ControlLibrary.ExecutionPlanCompareViewer.PlanCompareViewer ComparePlanViewer;
        
        private bool _contentLoaded;
        
        public CompareTuningSimulationWindow() {
            this.InitializeComponent();
        }
        
        public void ShowDialog(object owner) {
            this.Owner = owner as System.Windows.Window;
            this.ShowDialog();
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
            System.Uri resourceLocater = new System.Uri("/Zallevio.SQLTuning;component/src/zallevio/sqltuning/presentation/comparetuningsimulationwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\Views\CompareTuningSimulationWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateEventHandler(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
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
            this.RootGroup = ((DevExpress.Xpf.LayoutControl.LayoutGroup)(target));
            return;
            case 2:
            this.GridLayoutItem = ((DevExpress.Xpf.LayoutControl.LayoutItem)(target));
            return;
            case 3:
            this.ResultGrid = ((Zallevio.Common.Presentation.Control.GridControlEx)(target));
            return;
            case 4:
            this.PlanLayoutItem = ((DevExpress.Xpf.LayoutControl.LayoutItem)(target));
            return;
            case 5:
            this.ComparePlanViewer = ((Zallevio.ControlLibrary.ExecutionPlanCompareViewer.PlanCompareViewer)(target));
            return;
            }
            this._contentLoaded = true;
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
