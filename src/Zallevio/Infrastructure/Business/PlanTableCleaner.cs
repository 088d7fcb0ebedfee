namespace Zallevio.Infrastructure.Business
{
    /// <summary>Empties a plan table: Oracle's own one is truncated, a table shared by users loses its rows.</summary>
    public static class PlanTableCleaner
    {
        public static void TruncatePlanTable(DatabaseSession helper, string fullTableName)
        {
            helper.ExecuteNonQuery("TRUNCATE TABLE " + fullTableName);
        }

        public static void DeleteFromPlanTable(DatabaseSession helper, string fullTableName)
        {
            helper.ExecuteNonQuery("DELETE FROM " + fullTableName);
        }
    }
}
