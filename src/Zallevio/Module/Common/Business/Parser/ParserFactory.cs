using PlanAnalysis;

namespace Zallevio.Module.Common.Business.Parser
{
    public static class ParserFactory
    {
        /// <summary>
        /// get an oracle sql parser instance
        /// </summary>
        public static ISQLParser GetOracleSQLParser()
        {
            // Each call returns a new parser, so no instance is shared between callers.
            return new SqlStatementParser();
        }
    }
}
