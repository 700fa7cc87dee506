using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Persistence.Mappings.Audit
{
	/// <summary>
	/// Each row pairs one Environment with one Version.
	/// </summary>
	public class ActiveVersionMap : EntityMap<ActiveVersion>
	{
		public ActiveVersionMap()
		{
			References(x => x.Environment).Class<Environment>();
			References(x => x.Version).Class<Version>();
		}
	}
}
