/*
 * Describes a component version with a deployment definition, packages of which one is active, an
 * optional release link and the components it depends on. It can also produce a full name and a
 * copy of itself.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Development
{
	public interface IVersion : IDescribedEntity
	{
		IComponent Component { get; }

		IRelease Release { get; }

		IDeploymentDefinition DeploymentDefinition { get; }

		IPackage ActivePackage { get; }

		IEnumerable<IPackage> Packages { get; }

		IEnumerable<IComponent> DependsOn { get; }

		string GetFullName();

		void AddPackage(IPackage package);

		void SetActivePackage(IPackage package);

		void SetRelease(IRelease release);

		void ResetRelease();
		
		void AddDependency(IComponent component);

		void RemoveDependency(IComponent component);
		
		IVersion CreateCopy();
	}
}
