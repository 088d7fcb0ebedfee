using Zallevio.Connection.Oracle;

/// <summary>
/// A database session opened for the span of one using block (the module pages' name for DatabaseSession).
/// </summary>
public class OracleConnectionScope : DatabaseSession
{
    public OracleConnectionScope(ConnectionProfile profile) : base(profile)
    {
    }
}

/// <summary>
/// Ends the pending work of the SQL a module sent, so that nothing waits on its locks.
/// </summary>
public static class SqlPurger
{
    public static void PurgeSQLs(DatabaseSession session)
    {
        session.ExecuteNonQuery("COMMIT");
    }
}
