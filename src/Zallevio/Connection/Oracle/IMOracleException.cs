/*
 * Wraps an OracleException together with the script text that was running, exposed through Script
 * for IScriptInfo. The base message is null, and Message is read from the inner exception instead,
 * returning null if there is none.
 */
using System;

using Oracle.ManagedDataAccess.Client;

using Zallevio.Interfaces;

namespace Zallevio.Connection.Oracle
{
    public class IMOracleException : Exception, IScriptInfo
    {
        private readonly string scriptMessage;

        public IMOracleException(string aScriptMessage, OracleException aInnerException)
            : base(null, aInnerException)
        {
            this.scriptMessage = aScriptMessage;
        }

        public string Script
        {
            get
            {
                return this.scriptMessage;
            }
        }

        public override string Message
        {
            get
            {
                var innerException = this.InnerException;
                return innerException == null ? null : innerException.Message;
            }
        }
    }
}
