/*
 * Links one server, one server role and one environment. All three properties are fixed when the
 * object is created, and the constructor is internal, so new links are made inside the domain
 * assembly, as Environment.Assign does.
 */
using RENTELIO.Domain.Exceptions;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Operations
{
    public class ServerAssignment : Model<ServerAssignment>,IServerAssignment
    {
        #region Constructors

        protected ServerAssignment()
        {
        }

        /// <summary>
        /// Only stores the three references; checks for matching environment and duplicate pairs
        /// are done by Environment.AddAssignment.
        /// </summary>
        internal ServerAssignment(IServer server, IServerRole serverRole, IEnvironment environment): this()
        {
            Server = server;
            ServerRole = serverRole;
            Environment = environment;
        }
        #endregion

        #region Properties

        public virtual int Id { get; private set; }

        public virtual IServer Server { get; private set; }

        public virtual IServerRole ServerRole { get; private set; }

        public virtual IEnvironment Environment { get; private set; }

        #endregion
    }
}
