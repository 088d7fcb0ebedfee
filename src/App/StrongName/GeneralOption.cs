/*
 * Holds the general options that choose which plan table is used and whether privileges are
 * checked on connect, binding each property to a registry entry and default through
 * RegistryAttribute. Setters pass new values to SetProperty from BaseOption, trimming schema and
 * name first. IsFullFilled decides whether the settings are complete, and UpdateOptionsEnable
 * switches the inherited IsEnable flag.
 */
using System.Waf.Foundation;
using Zallevio.Infrastructure.Business.Options;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Applications.DataModel.Options;

namespace App.StrongName
{
    class GeneralOption : BaseOption, IGeneralOption
    {
        private PlanTableType planTableSource;
        private string planTableSchema;
        private string planTableName;
        private bool checkPrivilegesWhenConnect;

        [RegistryAttribute("Plan Table Type", PlanTableType.UseOraclePlanTable)]
        public PlanTableType PlanTableSource
        {
            get { return planTableSource; }
            set
            {
                SetProperty(ref planTableSource, value, "PlanTableSource");
            }
        }
        [RegistryAttribute("Plan Table Schema", "")]
        public string PlanTableSchema
        {
            get { return planTableSchema; }
            set
            {
                // Null or empty values skip trimming and are stored as given; otherwise
                // surrounding spaces are removed, so " HR " is stored as "HR".
                if (!string.IsNullOrEmpty(value))
                {
                    value = value.Trim();
                }

                SetProperty(ref planTableSchema, value, "PlanTableSchema");
            }
        }

        [RegistryAttribute("Plan Table Name", "")]
        public string PlanTableName
        {
            get { return planTableName; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    value = value.Trim();
                }

                SetProperty(ref planTableName, value, "PlanTableName");
            }
        }

        [RegistryAttribute("Check Privileges When Connect", true)]
        public bool CheckPrivilegesWhenConnect
        {
            get { return checkPrivilegesWhenConnect; }
            set
            {
                SetProperty(ref checkPrivilegesWhenConnect, value, "CheckPrivilegesWhenConnect");
            }
        }

        public override bool IsFullFilled
        {
            get
            {
                // Either of these two plan table types needs no schema or name, so the options
                // count as complete at once.
                if (PlanTableSource == PlanTableType.UseOraclePlanTable
                    || PlanTableSource == PlanTableType.UseZallevioPlanTable)
                {
                    return true;
                }

                // Any other type needs both a schema and a name with non-space text; a schema of "
                // " trims to empty and gives false.
                return !string.IsNullOrEmpty(PlanTableSchema.Trim())
                    && !string.IsNullOrEmpty(PlanTableName.Trim());
            }
        }

        public void UpdateOptionsEnable(bool isEnable)
        {
            // IsEnable is inherited from BaseOption.
            IsEnable = isEnable;
        }
    }
}
