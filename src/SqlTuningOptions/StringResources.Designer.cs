namespace SqlTuningOptions
{
  /// <summary>
  ///   一个强类型的资源类，用于查找本地化的字符串等。
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class StringResources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringResources() {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zallevio.SQLTuning.Resources.Localization.p4", typeof(StringResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型的资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ConnectionChange_Confirm_Message_Copy {
            get {
                return ResourceManager.GetString("ConnectionChange_Confirm_Message_Copy", resourceCulture);
            }
        }

        internal static string ConnectionChange_Confirm_Message_New {
            get {
                return ResourceManager.GetString("ConnectionChange_Confirm_Message_New", resourceCulture);
            }
        }

        internal static string Delete_Temp_File_Failed_Warning {
            get {
                return ResourceManager.GetString("Delete_Temp_File_Failed_Warning", resourceCulture);
            }
        }

        internal static string ErrMessage {
            get {
                return ResourceManager.GetString("ErrMessage", resourceCulture);
            }
        }

        internal static string IMSQLTuning_Warning_IM_Disabled {
            get {
                return ResourceManager.GetString("IMSQLTuning_Warning_IM_Disabled", resourceCulture);
            }
        }

        internal static string IndividualSQL_Confirm_IMOperationChanged {
            get {
                return ResourceManager.GetString("IndividualSQL_Confirm_IMOperationChanged", resourceCulture);
            }
        }

        internal static string IndividualSQL_Confirm_Reconfigure {
            get {
                return ResourceManager.GetString("IndividualSQL_Confirm_Reconfigure", resourceCulture);
            }
        }

        internal static string IndividualSQL_Save_Question_Text {
            get {
                return ResourceManager.GetString("IndividualSQL_Save_Question_Text", resourceCulture);
            }
        }

        internal static string IntelligentAdvisor_Save_Question_Text {
            get {
                return ResourceManager.GetString("IntelligentAdvisor_Save_Question_Text", resourceCulture);
            }
        }

        internal static string NavigationName_IntelligentAdvisor {
            get {
                return ResourceManager.GetString("NavigationName_IntelligentAdvisor", resourceCulture);
            }
        }

        internal static string NavigationName_SQLWorkload {
            get {
                return ResourceManager.GetString("NavigationName_SQLWorkload", resourceCulture);
            }
        }

        internal static string NavigationNode_IsBusyness_Warning {
            get {
                return ResourceManager.GetString("NavigationNode_IsBusyness_Warning", resourceCulture);
            }
        }

        internal static string NavigationNodeController_ConfigurationPage {
            get {
                return ResourceManager.GetString("NavigationNodeController_ConfigurationPage", resourceCulture);
            }
        }

        internal static string NotSupportMergeStatement {
            get {
                return ResourceManager.GetString("NotSupportMergeStatement", resourceCulture);
            }
        }

        internal static string ObjectsOrderBy_LogicalReads {
            get {
                return ResourceManager.GetString("ObjectsOrderBy_LogicalReads", resourceCulture);
            }
        }

        internal static string ObjectsOrderBy_PhysicalReads {
            get {
                return ResourceManager.GetString("ObjectsOrderBy_PhysicalReads", resourceCulture);
            }
        }

        internal static string ObjectsPopulatedNodeCaption {
            get {
                return ResourceManager.GetString("ObjectsPopulatedNodeCaption", resourceCulture);
            }
        }

        internal static string PopulateObjectFailConfirm {
            get {
                return ResourceManager.GetString("PopulateObjectFailConfirm", resourceCulture);
            }
        }

        internal static string PopulateObjects_PopulateOrDepopulateError {
            get {
                return ResourceManager.GetString("PopulateObjects_PopulateOrDepopulateError", resourceCulture);
            }
        }

        internal static string ProgressBar_Aborting {
            get {
                return ResourceManager.GetString("ProgressBar_Aborting", resourceCulture);
            }
        }

        internal static string ProgressBar_ExploringSQLAlternatives {
            get {
                return ResourceManager.GetString("ProgressBar_ExploringSQLAlternatives", resourceCulture);
            }
        }

        internal static string ProgressBar_TestRunningSQLAlternatives {
            get {
                return ResourceManager.GetString("ProgressBar_TestRunningSQLAlternatives", resourceCulture);
            }
        }

        internal static string SQLListChanged_Comfirmation {
            get {
                return ResourceManager.GetString("SQLListChanged_Comfirmation", resourceCulture);
            }
        }

        internal static string SQLTuning_Clear_Confirm {
            get {
                return ResourceManager.GetString("SQLTuning_Clear_Confirm", resourceCulture);
            }
        }

        internal static string SQLTuning_ClearButOriginal_Confirm {
            get {
                return ResourceManager.GetString("SQLTuning_ClearButOriginal_Confirm", resourceCulture);
            }
        }

        internal static string SQLTuning_FinishedWithError {
            get {
                return ResourceManager.GetString("SQLTuning_FinishedWithError", resourceCulture);
            }
        }

        internal static string SQLTuning_GetPlan_SQLErrorMessage {
            get {
                return ResourceManager.GetString("SQLTuning_GetPlan_SQLErrorMessage", resourceCulture);
            }
        }

        internal static string SQLTuning_IntelligentLevel_LevelFive {
            get {
                return ResourceManager.GetString("SQLTuning_IntelligentLevel_LevelFive", resourceCulture);
            }
        }

        internal static string SQLTuning_IntelligentLevel_LevelFour {
            get {
                return ResourceManager.GetString("SQLTuning_IntelligentLevel_LevelFour", resourceCulture);
            }
        }

        internal static string SQLTuning_IntelligentLevel_LevelOne {
            get {
                return ResourceManager.GetString("SQLTuning_IntelligentLevel_LevelOne", resourceCulture);
            }
        }

        internal static string SQLTuning_IntelligentLevel_LevelThree {
            get {
                return ResourceManager.GetString("SQLTuning_IntelligentLevel_LevelThree", resourceCulture);
            }
        }

        internal static string SQLTuning_IntelligentLevel_LevelTwo {
            get {
                return ResourceManager.GetString("SQLTuning_IntelligentLevel_LevelTwo", resourceCulture);
            }
        }

        internal static string SQLTuning_IntelligentLevel_Title {
            get {
                return ResourceManager.GetString("SQLTuning_IntelligentLevel_Title", resourceCulture);
            }
        }

        internal static string SQLTuning_IntelligentLevel_UserDefine {
            get {
                return ResourceManager.GetString("SQLTuning_IntelligentLevel_UserDefine", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime_Day {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime_Day", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime_Days {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime_Days", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime_Hour {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime_Hour", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime_Hours {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime_Hours", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime_Minute {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime_Minute", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime_Minutes {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime_Minutes", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime_Second {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime_Second", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime_Seconds {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime_Seconds", resourceCulture);
            }
        }

        internal static string SQLTuning_ProgressRemainTime_SecondTimeFormat {
            get {
                return ResourceManager.GetString("SQLTuning_ProgressRemainTime_SecondTimeFormat", resourceCulture);
            }
        }

        internal static string SQLTuning_SessionCaption {
            get {
                return ResourceManager.GetString("SQLTuning_SessionCaption", resourceCulture);
            }
        }

        internal static string SQLTuningCaption {
            get {
                return ResourceManager.GetString("SQLTuningCaption", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_Abort {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_Abort", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_Abort_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_Abort_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_AutoIndividual {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_AutoIndividual", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_AutoIndividual_ToopTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_AutoIndividual_ToopTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_AutoTune {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_AutoTune", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_AutoTune_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_AutoTune_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_Clear {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_Clear", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_Clear_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_Clear_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_ClearAll {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_ClearAll", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_ClearAndKeepOriginal {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_ClearAndKeepOriginal", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_ClearAndKeepOriginal_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_ClearAndKeepOriginal_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_ComparePlan {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_ComparePlan", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_ComparePlan_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_ComparePlan_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_GetPlan {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_GetPlan", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_GetPlan_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_GetPlan_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_New {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_New", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_New_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_New_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_Save {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_Save", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_Save_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_Save_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_TestRunAll {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_TestRunAll", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_TestRunAll_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_TestRunAll_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_TestRunCurrent_Caption {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_TestRunCurrent_Caption", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_TestRunCurrent_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_TestRunCurrent_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_TestRunSelected_Caption {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_TestRunSelected_Caption", resourceCulture);
            }
        }

        internal static string ToolBar_SQLTuning_TestRunSelected_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_SQLTuning_TestRunSelected_ToolTip", resourceCulture);
            }
        }

        internal static string ToolBar_TestRunGroup_Caption {
            get {
                return ResourceManager.GetString("ToolBar_TestRunGroup_Caption", resourceCulture);
            }
        }

        internal static string ToolBar_TestRunGroup_ToolTip {
            get {
                return ResourceManager.GetString("ToolBar_TestRunGroup_ToolTip", resourceCulture);
            }
        }
    }
}
