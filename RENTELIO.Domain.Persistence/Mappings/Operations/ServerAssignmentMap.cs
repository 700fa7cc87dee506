using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Persistence.Mappings.Operations
{
	/// <summary>
	/// Each row ties one Server to one ServerRole within one Environment.
	/// </summary>
	public class ServerAssignmentMap : EntityMap<ServerAssignment>
	{
		public ServerAssignmentMap()
		{
			References(x => x.Server).Class<Server>();
			References(x => x.ServerRole).Class<ServerRole>();
			References(x => x.Environment).Class<Environment>();
		}
	}
}
