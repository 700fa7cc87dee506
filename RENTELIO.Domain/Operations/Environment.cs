/*
 * Models an environment that links servers to server roles and records which version of each
 * component is currently active there. Assign builds a ServerAssignment and registers it with the
 * environment, the server and the role, in that order. Registering a release deployment keeps at
 * most one active version per component, replacing an older active version of the same component.
 * The private lookups use SingleOrDefault and therefore rely on that one-per-component rule.
 */
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Exceptions;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Users;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Operations
{
    public class Environment : Model<Environment>,IEnvironment
    {
        #region Fields

        /// <summary>
        /// Server and role pairs are unique within this list; AddAssignment enforces this.
        /// </summary>
        private IList<IServerAssignment> assignments = new List<IServerAssignment>();
        private IList<IActiveVersion> activeVersions = new List<IActiveVersion>();

        #endregion

        #region Constructors

        /// <summary>
        /// New environments start enabled and not marked as production.
        /// </summary>
        protected Environment()
        {
            Enabled = true;
            IsProduction = false;
        }

        public Environment(string name, string description, IUser responsible)
            : this()
        {
            Name = name;
            Description = description;
            Responsible = responsible;
        }

        #endregion

        #region Properties

        public virtual int Id { get; private set; }

        public virtual string Name { get; set; }

        public virtual string Description { get; set; }

        public virtual bool Enabled { get; set; }

        public virtual bool IsProduction { get; set; }

        public virtual IUser Responsible { get; set; }

        public virtual IEnumerable<IServerAssignment> Assignments
        {
            get { return assignments; }
        }

        public virtual IEnumerable<IActiveVersion> ActiveVersions
        {
            get { return activeVersions; }
        }

        #endregion

        #region Behavior

        public override bool Equals(object obj)
        {
            return EntityEqualityHelper.Equals(this, obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// The environment's AddAssignment runs first, so a duplicate pair or a foreign environment
        /// throws before the server or role receives the assignment.
        /// </summary>
        public virtual void Assign(IServer server, IServerRole serverRole)
        {
            var assignment = new ServerAssignment(server, serverRole, this);

            AddAssignment(assignment);
            server.AddAssignment(assignment);
            serverRole.AddAssignment(assignment);
        }

        public virtual void Unassign(IServer server, IServerRole serverRole)
        {
            // Looks the assignment up by server and role, so the caller does not need the original
            // assignment object; an unknown pair does nothing.
            var assignment = Assignments.FirstOrDefault(x => x.Server.Equals(server) && x.ServerRole.Equals(serverRole));

            if (assignment != null)
            {
                RemoveAssignment(assignment);
                server.RemoveAssignment(assignment);
                serverRole.RemoveAssignment(assignment);
            }
        }

        public virtual void AddAssignment(IServerAssignment assignment)
        {
            // Rejects assignments created for another environment with InvalidAssignmentException.
            if (!Equals(assignment.Environment))
            {
                throw new InvalidAssignmentException(this);
            }

            // The duplicate check compares server and role, not the assignment instance, so two
            // distinct assignments for the same pair cannot both be added.
            if (Assignments.Count(x => x.Server.Equals(assignment.Server) && x.ServerRole.Equals(assignment.ServerRole)) > 0)
            {
                throw new DuplicateAssignmentException(this,assignment.Server,assignment.ServerRole);
            }

            assignments.Add(assignment);
        }

        /// <summary>
        /// Throws for an assignment of another environment even when it is not in the list; an
        /// unknown assignment of this environment is ignored.
        /// </summary>
        public virtual void RemoveAssignment(IServerAssignment assignment)
        {
            if (!Equals(assignment.Environment))
            {
                throw new InvalidAssignmentException(this);
            }

            if (assignments.Contains(assignment))
            {
                assignments.Remove(assignment);
            }
        }

        /// <summary>
        /// Only releases with Active status can be registered; any other status throws
        /// InvalidActionForReleaseStatusException.
        /// </summary>
        public virtual void RegisterReleaseDeployment(IRelease release)
        {
            if (release.Status != ReleaseStatus.Active)
            {
                throw new InvalidActionForReleaseStatusException("register release deployment in an environment",release.Status);
            }

            foreach (var version in release.Versions)
            {
                // A version that is already active is skipped, so registering the same release
                // twice changes nothing.
                var activeVersion = GetActiveVersion(version);

                if (activeVersion == null)
                {
                    // Replaces the component's previous active version: if component C is active
                    // at v1 and the release holds v2 of C, v1 is removed and v2 is added. If a
                    // release holds two versions of one component, the later one ends up active.
                    activeVersion = GetActiveVersion(version.Component);

                    if (activeVersion != null)
                    {
                        activeVersions.Remove(activeVersion);
                    }
                    activeVersions.Add(new ActiveVersion(this, version));

                }
            }
        }

        /// <summary>
        /// Removes the component's active version, if any, leaving the environment with no active
        /// version of that component.
        /// </summary>
        public virtual void UnregisterComponentDeployed(IComponent component)
        {
            var activeVersion = GetActiveVersion(component);
            if (activeVersion != null)
            {
                activeVersions.Remove(activeVersion);
            }
        }

        private IActiveVersion GetActiveVersion(IVersion version)
        {
            // SingleOrDefault throws if more than one entry matches, so this depends on
            // RegisterReleaseDeployment keeping one active entry per component.
            return ActiveVersions.SingleOrDefault(x => x.Version.Equals(version));
        }

        private IActiveVersion GetActiveVersion(IComponent component)
        {
            return ActiveVersions.SingleOrDefault(x => x.Version.Component.Equals(component));
        }

        #endregion
    }
}
