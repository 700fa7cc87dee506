/*
 * Represents a deployable component that owns a set of named versions, tracks versions that depend
 * on it, and carries one activation/deactivation definition created together with the component.
 * New versions go through CreateVersion, which enforces name uniqueness and then calls AddVersion.
 * RemoveVersion refuses to drop a version whose release is already released. Equality is delegated
 * to a shared entity helper and the hash is taken from Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Exceptions;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Development
{
    public class Component : Model<Component>,IComponent
    {
        #region Fields

        /// <summary>
        /// Versions owned by this component; AddVersion only accepts versions whose Component
        /// equals this one.
        /// </summary>
        private IList<IVersion> versions = new List<IVersion>();
        /// <summary>
        /// Versions that depend on this component; unlike versions, any version can be added here,
        /// with no ownership check.
        /// </summary>
        private IList<IVersion> dependants = new List<IVersion>();
        #endregion

        #region Constructors

        protected Component()
        {
            // The definition's constructor throws if the component already has one, and this call
            // succeeds because the property is still null at this point.
            ActivationDeactivationDefinition = new ActivationDeactivationDefinition(this);

            Enabled = true;
        }

        public Component(string name, string description, IServerRole requiredServerRole, IUser responsible)
            : this()
        {
            Name = name;
            Description = description;
            RequiredServerRole = requiredServerRole;
            Responsible = responsible;
        }

        #endregion

        #region Properties

        public virtual int Id { get; private set; }

        public virtual string Name { get; set; }

        public virtual string Description { get; set; }

        public virtual bool Enabled { get; set; }

        public virtual IUser Responsible { get; set; }

        public virtual IActivationDeactivationDefinition ActivationDeactivationDefinition { get; private set; }

        public virtual IServerRole RequiredServerRole { get; set; }

        public virtual IEnumerable<IVersion> Versions
        {
            get { return versions; }
        }

        public virtual IEnumerable<IVersion> Dependants
        {
            get { return dependants; }
        }

        #endregion

        #region Behavior
        
        public override bool Equals(object obj)
        {
            return EntityEqualityHelper.Equals(this,obj);
        }

        /// <summary>
        /// The hash depends only on Id, so a component stored in a hash-based set or dictionary
        /// before its Id changes will no longer be found under the new hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Name uniqueness is case-insensitive: with an existing "Beta", calling
        /// CreateVersion("BETA", ...) throws DuplicateChildException and adds nothing.
        /// </summary>
        public virtual IVersion CreateVersion(string name, string description)
        {
            var alreadyExists = versions.FirstOrDefault(x => x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
            if (alreadyExists != null)
            {
                throw new DuplicateChildException(this, alreadyExists);
            }

            var version = new Version(this, name, description);

            AddVersion(version);

            return version;
        }

        /// <summary>
        /// Silently ignores a version that belongs to another component or is already in the list,
        /// so repeated calls are harmless.
        /// </summary>
        public virtual void AddVersion(IVersion version)
        {
            if (Equals(version.Component) && !versions.Contains(version))
            {
                versions.Add(version);
            }
        }

        /// <summary>
        /// A version of another component is silently ignored, and a version with no release can
        /// always be removed.
        /// </summary>
        public virtual void RemoveVersion(IVersion version)
        {
            if (Equals(version.Component))
            {
                // Only the Released status blocks removal; versions in releases with any other
                // status can still be removed.
                if (version.Release != null && version.Release.Status == ReleaseStatus.Released)
                {
                    throw new InvalidActionForReleaseStatusException("remove Version",ReleaseStatus.Released);
                }

                versions.Remove(version);
            }
        }

        /// <summary>
        /// Adding the same version twice leaves a single entry.
        /// </summary>
        public virtual void AddDependant(IVersion version)
        {
            if (!dependants.Contains(version))
            {
                dependants.Add(version);
            }
        }

        /// <summary>
        /// Removing a version that is not in the list does nothing.
        /// </summary>
        public virtual void RemoveDependant(IVersion version)
        {
            if (dependants.Contains(version))
            {
                dependants.Remove(version);
            }
        }

        #endregion
    }
}
