/*
 * Read-only link tying one server to one role within one environment.
 */
namespace RENTELIO.Domain.Operations
{
	public interface IServerAssignment : IEntity
	{
		IEnvironment Environment { get; }
		IServer Server { get; }
		IServerRole ServerRole { get; }
	}
}
