/*
 * Describes a named agent with an address, an enabled flag and a set of locations it can add and
 * remove.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Infrastructure
{
	public interface IDeploymentAgent : INamedEntity
	{
		string Address { get; set; }

		bool Enabled { get; set; }

		IEnumerable<ILocation> Locations { get; }

		void AddLocation(ILocation location);

		void RemoveLocation(ILocation location);
	}
}
