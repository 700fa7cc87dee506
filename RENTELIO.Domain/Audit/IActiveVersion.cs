/*
 * Pairs an environment with the version active in it, as an entity with an id.
 */
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Audit
{
	public interface IActiveVersion : IEntity
	{
		IEnvironment Environment { get; }

		IVersion Version { get; }
	}
}
