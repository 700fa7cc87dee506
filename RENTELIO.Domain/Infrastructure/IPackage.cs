/*
 * Describes a package: its type, its owning version, its raw byte content and a comment.
 */
using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Infrastructure
{
	public interface IPackage : IEntity
	{
		IPackageType Type { get; }
		
		IVersion Version { get; }

		byte[] Content { get; }

		string Comment { get; }
	}
}
