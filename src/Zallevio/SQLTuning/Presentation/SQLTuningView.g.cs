#pragma warning disable 1591

namespace Zallevio.SQLTuning.Presentation {
    #pragma warning disable 0105
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Docking;
    using Zallevio.ControlLibrary.ExecutionPlanViewer;
    using System;
    using System.Collections.ObjectModel;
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
    using DevExpress.Xpf.Docking.Serialization;
    
    
    #line 217 "..\..\Views\SQLTuningView.xaml"
using Zallevio.SQLTuning.Applications.Views;

#line default
#line hidden
    
    #line 219 "..\..\Views\SQLTuningView.xaml"
using Zallevio.SQLTuning.Domain.DataModels;

#line default
#line hidden
    using DevExpress.Xpf.Core;
    
    
    #line 224 "..\..\Views\SQLTuningView.xaml"

#line default
#line hidden
    using System.Windows;

    using System.Windows;
    
    
    /// <summary>
    /// SQLTuningView
    /// </summary>
    [System.ComponentModel.Composition.ExportAttribute(typeof(ISQLTuningView))]
    [System.ComponentModel.Composition.PartCreationPolicyAttribute(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class SQLTuningView : System.Windows.Controls.UserControl, ISQLTuningView, System.Windows.Markup.IComponentConnector {
        
        internal DevExpress.Xpf.Docking.LayoutGroup RootGroup;
        
        internal DevExpress.Xpf.Docking.LayoutPanel RootPanel;
        
        internal DevExpress.Xpf.Docking.LayoutControlItem RootItem;
        
        internal DevExpress.Xpf.Docking.LayoutGroup EditorGroup;
        
        internal DevExpress.Xpf.Docking.LayoutGroup LeftGroup;
        
        internal DevExpress.Xpf.Docking.LayoutPanel EditorPanel;
        
        internal DevExpress.Xpf.Docking.LayoutControlItem EditorItem;
        
        internal System.Windows.Controls.StackPanel ButtonPanel;
        
        internal Zallevio.ControlLibrary.SQLEditor.SQLEdit SqlEditor;
        
        internal DevExpress.Xpf.Docking.LayoutGroup BottomGroup;
        
        internal DevExpress.Xpf.Docking.TabbedGroup BottomTabs;
        
        internal DevExpress.Xpf.Docking.LayoutPanel TabPanel;
        
        internal DevExpress.Xpf.Docking.DockLayoutManager DockManager;
        
        internal DevExpress.Xpf.Docking.LayoutGroup DocumentHostGroup;
        
        internal DevExpress.Xpf.Docking.DocumentGroup DocumentHost;
        
        internal DevExpress.Xpf.Docking.LayoutPanel PlanInfoPanel;
        
        internal DevExpress.Xpf.Docking.LayoutControlItem PlanInfoItem;
        
        internal Zallevio.ControlLibrary.ExecutionPlanViewer.PlanViewer PrimaryPlanViewer;
        
        internal DevExpress.Xpf.Docking.LayoutPanel SecondaryPanel;
        
        internal DevExpress.Xpf.Docking.LayoutControlItem SecondaryItem;
        
        internal Zallevio.ControlLibrary.ExecutionPlanViewer.PlanViewer SecondaryPlanViewer;
        
        internal DevExpress.Xpf.Docking.LayoutPanel InfoPanel;
        
        internal DevExpress.Xpf.Docking.DockLayoutManager SecondaryDockManager;
        
        internal DevExpress.Xpf.Docking.LayoutGroup SideGroup;
        
        internal DevExpress.Xpf.Docking.LayoutControlItem SideItem;
        
        internal DevExpress.Xpf.Docking.LayoutControlItem SideItemTwo;
        
        internal DevExpress.Xpf.Docking.LayoutControlItem SideItemThree;
        
        internal DevExpress.Xpf.Docking.LayoutPanel StatusPanel;
        
        internal DevExpress.Xpf.Docking.LayoutPanel HeaderPanel;
        
        internal DevExpress.Xpf.Docking.LayoutControlItem HeaderItem;
        
        internal DevExpress.Xpf.Grid.GridControl PlanInformationGrid;
        
        private bool _contentLoaded;
        
        public SQLTuningView() {
            this.InitializeComponent();
            DevExpress.Xpf.Core.DXGridDataController.DisableThreadingProblemsDetection = true;
        }
        
        private void gridPlanInformation_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e) {
            if (e.Column.Header.ToString() == Zallevio.SQLTuning.Presentation.Properties.Resources.SQLTuning_Grid_Name) {
                ObservableCollection<SQLSimulation> itemsSource = (ObservableCollection<SQLSimulation>)((DevExpress.Xpf.Grid.DataControlBase)(sender)).ItemsSource;
                SQLSimulation x = itemsSource[e.ListSourceRowIndex1];
                SQLSimulation y = itemsSource[e.ListSourceRowIndex2];
                e.Result = x.CompareTo(y);
                e.Handled = true;
            }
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
            System.Uri resourceLocater = new System.Uri("/Zallevio.SQLTuning;component/src/zallevio/sqltuning/presentation/sqltuningview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\Views\SQLTuningView.xaml"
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
            this.RootGroup = ((DevExpress.Xpf.Docking.LayoutGroup)(target));
            return;
            case 2:
            this.RootPanel = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
            return;
            case 3:
            this.RootItem = ((DevExpress.Xpf.Docking.LayoutControlItem)(target));
            return;
            case 4:
            this.EditorGroup = ((DevExpress.Xpf.Docking.LayoutGroup)(target));
            return;
            case 5:
            this.LeftGroup = ((DevExpress.Xpf.Docking.LayoutGroup)(target));
            return;
            case 6:
            this.EditorPanel = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
            return;
            case 7:
            this.EditorItem = ((DevExpress.Xpf.Docking.LayoutControlItem)(target));
            return;
            case 8:
            this.ButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 9:
            this.SqlEditor = ((Zallevio.ControlLibrary.SQLEditor.SQLEdit)(target));
            return;
            case 10:
            this.BottomGroup = ((DevExpress.Xpf.Docking.LayoutGroup)(target));
            return;
            case 11:
            this.BottomTabs = ((DevExpress.Xpf.Docking.TabbedGroup)(target));
            return;
            case 12:
            this.TabPanel = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
            return;
            case 13:
            this.DockManager = ((DevExpress.Xpf.Docking.DockLayoutManager)(target));
            return;
            case 14:
            this.DocumentHostGroup = ((DevExpress.Xpf.Docking.LayoutGroup)(target));
            return;
            case 15:
            this.DocumentHost = ((DevExpress.Xpf.Docking.DocumentGroup)(target));
            return;
            case 16:
            this.PlanInfoPanel = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
            return;
            case 17:
            this.PlanInfoItem = ((DevExpress.Xpf.Docking.LayoutControlItem)(target));
            return;
            case 18:
            this.PrimaryPlanViewer = ((Zallevio.ControlLibrary.ExecutionPlanViewer.PlanViewer)(target));
            return;
            case 19:
            this.SecondaryPanel = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
            return;
            case 20:
            this.SecondaryItem = ((DevExpress.Xpf.Docking.LayoutControlItem)(target));
            return;
            case 21:
            this.SecondaryPlanViewer = ((Zallevio.ControlLibrary.ExecutionPlanViewer.PlanViewer)(target));
            return;
            case 22:
            this.InfoPanel = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
            return;
            case 23:
            this.SecondaryDockManager = ((DevExpress.Xpf.Docking.DockLayoutManager)(target));
            return;
            case 24:
            this.SideGroup = ((DevExpress.Xpf.Docking.LayoutGroup)(target));
            return;
            case 25:
            this.SideItem = ((DevExpress.Xpf.Docking.LayoutControlItem)(target));
            return;
            case 26:
            this.SideItemTwo = ((DevExpress.Xpf.Docking.LayoutControlItem)(target));
            return;
            case 27:
            this.SideItemThree = ((DevExpress.Xpf.Docking.LayoutControlItem)(target));
            return;
            case 28:
            this.StatusPanel = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
            return;
            case 29:
            this.HeaderPanel = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
            return;
            case 30:
            this.HeaderItem = ((DevExpress.Xpf.Docking.LayoutControlItem)(target));
            return;
            case 31:
            this.PlanInformationGrid = ((DevExpress.Xpf.Grid.GridControl)(target));
            
            #line 695 "..\..\Views\SQLTuningView.xaml"
            this.PlanInformationGrid.CustomColumnSort += new DevExpress.Xpf.Grid.CustomColumnSortEventHandler(this.gridPlanInformation_CustomColumnSort);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
        
        #pragma warning disable 1591
        object System.Waf.Applications.IView.DataContext {
            get {
                return this.DataContext;
            }
            set {
                this.DataContext = value;
            }
        }
        #pragma warning restore 1591
    }
}

#pragma warning restore 1591
