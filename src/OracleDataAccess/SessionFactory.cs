/*
 * Exported as a shared composition part, it hands every caller a new OracleSession built from the
 * given profile and keeps no state of its own.
 */
using Zallevio.Connection.Oracle;
using Zallevio.DatabaseFeatureWrapper.Oracle.Interfaces;
using Zallevio.DatabaseFeatureWrapper.Oracle.Models;
using System.ComponentModel.Composition;

namespace OracleDataAccess
{
	[Export(typeof(IOracleSessionFactory))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	class SessionFactory : IOracleSessionFactory
	{
		#region Methods
		public OracleSession Create(ConnectionProfile aProfile)
		{
			return new OracleSession(aProfile);
		}
		#endregion
	}
}
