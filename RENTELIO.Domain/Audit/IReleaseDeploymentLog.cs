/*
 * Describes one audited deployment of a release to an environment. It holds a unique identifier, a
 * status, optional start and end times, accumulated details text, a responsible user and
 * per-version logs, and is driven through Start, End and AppendDetails.
 */
using System;
using System.Collections.Generic;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Audit
{
	public enum DeploymentStatus
	{
		Unknown,
		Started,
		Failed,
		Succeeded
	}
	
	public interface IReleaseDeploymentLog : IEntity
	{
		Guid DeploymentUniqueIdentifier { get; }
		
		string Details { get; }
		
		DateTime? StartTimestamp { get; }
		
		DateTime? EndTimestamp { get; }
		
		DeploymentStatus Status { get; }

		IEnvironment Environment { get; }
		
		IRelease Release { get; }
		
		IUser Responsible { get; }
		
		IEnumerable<IVersionDeploymentLog> Versions { get; }

		void Start();

		void End(bool successful);

		void AppendDetails(string detailsMessage);
	}
}
