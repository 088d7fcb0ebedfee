namespace App
{
    /// <summary>
    /// The shell's strings (Resources2.resx).
    /// </summary>
    internal static class Resources2
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("App.Resources2", typeof(Resources2).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string RestoreLayouts_Warning => ResourceManager.GetString("RestoreLayouts_Warning");

        internal static string NavigationNode_IsBusyness_Warning => ResourceManager.GetString("NavigationNode_IsBusyness_Warning");

        internal static string NavigationNode_LastTab_Close_Confirm => ResourceManager.GetString("NavigationNode_LastTab_Close_Confirm");

        internal static string NavigationNode_Delete_Confirm => ResourceManager.GetString("NavigationNode_Delete_Confirm");

        internal static string Navigation_Duplicated => ResourceManager.GetString("Navigation_Duplicated");

        internal static string SpecifiedPlanTable_Incomplete_Warning => ResourceManager.GetString("SpecifiedPlanTable_Incomplete_Warning");
    }
}
