/*
 * Describes a release that groups versions, with a status that moves among planned, active,
 * released and obsolete only through its three setter methods.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Development
{
	public enum ReleaseStatus
	{
		Planned,
		Active,
		Released,
		Obsolete
	}
	
	public interface IRelease : IDescribedEntity
	{
		ReleaseStatus Status { get; }

		IUser Responsible { get; set; }

		IEnumerable<IVersion> Versions { get; }

		void AddVersion(IVersion version);

		void RemoveVersion(IVersion version);

		void SetActive();

		void SetObsolete();

		void SetReleased();
	}
}
