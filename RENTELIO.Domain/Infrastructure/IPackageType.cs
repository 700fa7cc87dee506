/*
 * Describes a package type that lists its packages and creates new ones for a version, optionally
 * marking them active.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Infrastructure
{
	public interface IPackageType : IDescribedEntity
	{
		bool Enabled { get; set; }

		IEnumerable<IPackage> Packages { get; }

		IPackage CreatePackage(IVersion version, byte[] content, string comment, bool active = false);
	}
}
