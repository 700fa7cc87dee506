/*
 * Signals that an assignment was handed to a server, role or environment it does not belong to,
 * with the message naming the kind of target.
 */
using System;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Domain.Exceptions
{
    [Serializable]
    class InvalidAssignmentException : DomainException
    {

        /// <summary>
        /// Each public constructor passes the runtime type name from GetType rather than the
        /// interface name, so the message reflects the concrete class of the target.
        /// </summary>
        public InvalidAssignmentException(IEnvironment environment)
            : this(environment.GetType().Name)
        {
        }

        public InvalidAssignmentException(IServer server)
            : this(server.GetType().Name)
        {
        }

        public InvalidAssignmentException(IServerRole serverRole)
            : this(serverRole.GetType().Name)
        {
        }

        /// <summary>
        /// Private, so the message text can only be built from one of the three target kinds above.
        /// </summary>
        private InvalidAssignmentException(string targetType)
            : base(string.Format("The Assignment operation can't be made as it doesn't belong to the target {0}", targetType))
        {
        }
    }
}
