namespace App.Content
{
    internal static class TransactionHelper
    {
        /// <summary>
        /// Rolls back what the statements run so far in the session have changed.
        /// </summary>
        internal static void Rollback(DatabaseSession aSession)
        {
            aSession.ExecuteNonQuery("ROLLBACK");
        }
    }
}
