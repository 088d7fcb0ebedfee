/*
 * Bundles a DatabaseSession, a plan table name, SQL text, a parsing schema and a cancellation
 * token source into one object, so they can travel together as a single argument; the constructor
 * sets them once and internal getters only read them.
 */
namespace App.Content
{
    public class PlanQueryContext
    {
        private readonly DatabaseSession helper;
        private readonly string planTableFullName;
        private readonly string sqlText;
        private readonly string parsingSchema;
        private readonly System.Threading.CancellationTokenSource cancellationToken;
        /// <summary>
        /// Arguments are stored as passed, null included, and the readonly fields keep them fixed
        /// after construction.
        /// </summary>
        public PlanQueryContext(DatabaseSession helper, string planTableFullName, string sqlText, string parsingSchema, System.Threading.CancellationTokenSource cancellationToken)
        {
            this.helper = helper;
            this.planTableFullName = planTableFullName;
            this.sqlText = sqlText;
            this.parsingSchema = parsingSchema;
            this.cancellationToken = cancellationToken;
        }

        internal DatabaseSession Helper
        {
            get { return this.helper; }
        }

        internal string PlanTableFullName
        {
            get { return this.planTableFullName; }
        }

        internal string SQLText
        {
            get { return this.sqlText; }
        }

        internal string ParsingSchema
        {
            get { return this.parsingSchema; }
        }

        /// <summary>
        /// Hands out the CancellationTokenSource itself, not a token, so holders can call Cancel as
        /// well as read Token.
        /// </summary>
        internal System.Threading.CancellationTokenSource CancellationToken
        {
            get { return this.cancellationToken; }
        }
    }
}
