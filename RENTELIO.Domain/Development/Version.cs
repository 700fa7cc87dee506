/*
 * Models one version of a component: its names, its owning release, a deployment definition,
 * uploaded packages with one marked active, and the components it depends on. Links are kept on
 * both sides. The release calls SetRelease and ResetRelease, and AddDependency and
 * RemoveDependency also register or unregister this version as a dependant of the target
 * component. A new dependency is refused if it would point back to this version's own component
 * through the versions of the target. CreateCopy builds a new version through the owning component
 * and carries over the deployment settings and dependencies.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using RENTELIO.Support.Exceptions;
using RENTELIO.Domain.Exceptions;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Development
{
	public class Version : NailsFramework.Persistence.Model<Version>, IVersion
	{
		public virtual int Id { get; private set; }
		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		
		public virtual IComponent Component { get; private set; }
		public virtual IRelease Release { get; private set; }
		
		public virtual IDeploymentDefinition DeploymentDefinition { get; private set; }
		
		public virtual IPackage ActivePackage { get; private set; }
		
		public virtual IEnumerable<IPackage> Packages {
			get { return packages; }
		}
        IList<IPackage> packages = new List<IPackage>();
		
		public virtual IEnumerable<IComponent> DependsOn {
			get { return dependsOn; }
		}
        IList<IComponent> dependsOn = new List<IComponent>();
		
		#region Constructors
		
		protected Version()
		{
			// Runs for every instance, because the internal constructor chains here. Each version
			// gets its own deployment definition pointing back to it.
			this.DeploymentDefinition = new DeploymentDefinition(this);
		}
		
		internal Version(IComponent component, string name, string description)
			: this()
		{
			this.Component = component;
			this.Name = name;
			this.Description = description;
		}
		
		#endregion
		
		#region Methods
		
		public virtual string GetFullName()
		{
			// Example: a component named "Api" with a version named "2.1" gives "Api - 2.1".
			return string.Format("{0} - {1}", this.Component.Name, this.Name);
		}
		
		public override bool Equals(object obj)
		{
			return EntityEqualityHelper.Equals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
		
		public virtual void SetRelease(IRelease release)
		{
			// A version belongs to at most one release, so it must be cleared with ResetRelease
			// before it can be assigned again.
			if (Release != null)
				throw new ParentAlreadyAssignedException("This Version is already assigned to another Release");
			
			this.Release = release;
		}
		
		public virtual void ResetRelease()
		{
			if (Release != null) {
				// Refused once the owning release is Released. A version with no release is left
				// as it is.
				if (Release.Status == ReleaseStatus.Released)
					throw new InvalidActionForReleaseStatusException("remove Version from Release", ReleaseStatus.Released);
				
				this.Release = null;
			}
		}
		
		public virtual void AddDependency(IComponent component)
		{
			// A version can't depend on its own component.
			if (this.Component.Equals(component))
				throw new InvalidActionException("set dependency on Version's Component owner");
			
			if (WillIntroduceCyclicDependency(component))
				throw new InvalidActionException("set a ciclic dependency for the Version");
			
			// A component already in the list is ignored, so the dependant link is only added
			// once.
			if (!dependsOn.Contains(component)) {
				dependsOn.Add(component);
				component.AddDependant(this);
			}
		}
		
		/// <summary>
		/// Collects the distinct components that any version of the given component depends on. It
		/// reports a cycle if this version's own component is among them, and otherwise repeats the
		/// search from each of them. Example: a version of A adds B, some version of B depends on
		/// C, and some version of C depends on A. B's set {C} lacks A, so C is searched; its set
		/// {A} contains A, so the method returns true.
		/// </summary>
		bool WillIntroduceCyclicDependency(IComponent component)
		{
			var allComponents = 
				(from version in component.Versions
				from otherComponent in version.DependsOn
				select otherComponent).Distinct();
			
			var found = allComponents.Contains(this.Component);
			
			var it = allComponents.GetEnumerator();
			while (found == false && it.MoveNext())
				found = WillIntroduceCyclicDependency(it.Current);
			
			return found;
		}
		
		public virtual void RemoveDependency(IComponent component)
		{
			if (dependsOn.Contains(component)) {
				dependsOn.Remove(component);
				component.RemoveDependant(this);
			}
		}
		
		public virtual void AddPackage(IPackage package)
		{
			// The package must already point to this version, or this throws. Adding the same
			// package again is ignored.
			if (!Equals(package.Version))
				throw new ParentAlreadyAssignedException("The Package is already assigned for another Version");
			
			if (!packages.Contains(package))
				packages.Add(package);
		}
		
		public virtual void SetActivePackage(IPackage package)
		{
			// The package has to be in this version's list and point to it, so AddPackage must run
			// first.
			if (!packages.Contains(package) || !Equals(package.Version))
				throw new InvalidActionException("set this Package as the active one for the Version");
			
			this.ActivePackage = package;
		}
		
		public virtual IVersion CreateCopy()
		{
			// Empty strings are passed as the name and description. This method copies no
			// packages, active package or release.
			var newVersion = Component.CreateVersion(string.Empty, string.Empty);
			newVersion.DeploymentDefinition.DeploymentTemplate = this.DeploymentDefinition.DeploymentTemplate;
			
			foreach (var defaultValue in this.DeploymentDefinition.DefaultParameterValues)
				defaultValue.CopyTo(newVersion.DeploymentDefinition.GetDefaultParameterValue(defaultValue.Parameter));
			
			foreach (var envValue in this.DeploymentDefinition.EnvironmentParameterValues)
				envValue.CopyTo(newVersion.DeploymentDefinition.AddEnvironmentParameterValue(envValue.Parameter, envValue.Environment));
			
			foreach (var component in this.DependsOn)
				newVersion.AddDependency(component);
			
			return newVersion;
		}
		#endregion
	}
}
