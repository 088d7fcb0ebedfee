/*
 * Declares the general options contract, exposing which plan table source, schema and name to use
 * and whether privileges are checked on connect, plus the enum of plan table sources.
 */
namespace Zallevio.Infrastructure.Interface
{
    public interface IGeneralOption : IBaseOption
    {
        #region Properties

        PlanTableType PlanTableSource { get; }
        string PlanTableSchema { get; }
        string PlanTableName { get; }

        /// <summary>
        /// Settable here, unlike the three read-only plan table properties above.
        /// </summary>
        bool CheckPrivilegesWhenConnect { get; set; }

        #endregion Properties

        #region Methods

        void UpdateOptionsEnable(bool isEnable);

        #endregion Methods
    }

    /// <summary>
    /// Only the first three members carry a StringValue, and their values are 0, 1 and 2; each
    /// alias reuses one of them, e.g. ForUser equals UseSpecifiedPlanTable (2), so comparisons
    /// cannot tell aliases apart.
    /// </summary>
    public enum PlanTableType
    {
        [Zallevio.Common.Business.StringValue("UseOraclePlanTable")]
        UseOraclePlanTable,
        [Zallevio.Common.Business.StringValue("UseZallevioPlanTable")]
        UseZallevioPlanTable,
        [Zallevio.Common.Business.StringValue("UseSpecifiedPlanTable")]
        UseSpecifiedPlanTable,
        // the names the plan helper (017) and the options (019) use for the same three sources
        Default = UseOraclePlanTable, ForSession = UseOraclePlanTable, None = UseOraclePlanTable, HistoricSQL = UseOraclePlanTable,
        Zallevio = UseZallevioPlanTable, ForSchema = UseZallevioPlanTable, BuiltInSQL = UseZallevioPlanTable,
        UserSpecied = UseSpecifiedPlanTable, ForUser = UseSpecifiedPlanTable
    }
}
