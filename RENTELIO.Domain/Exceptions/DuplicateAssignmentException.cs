/*
 * Reports that an assignment linking a server role, a server and an environment already exists.
 * Each public constructor takes the three objects in a different order; its first argument is
 * named as the target in the message, and the runtime type names are used.
 */
using System;

using RENTELIO.Support.Exceptions;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Exceptions
{
	[Serializable]
	class DuplicateAssignmentException : InvalidActionException
	{
		public DuplicateAssignmentException(IEnvironment environment, IServer server, IServerRole serverRole)
			: this(environment.GetType().Name, server.GetType().Name, serverRole.GetType().Name)
		{
		}
		
		public DuplicateAssignmentException(IServer server, IEnvironment environment, IServerRole serverRole)
			: this(server.GetType().Name, environment.GetType().Name, serverRole.GetType().Name)
		{
		}
		
		/// <summary>
		/// The message lists server before environment, which is the reverse of the parameter
		/// order.
		/// </summary>
		public DuplicateAssignmentException(IServerRole serverRole, IEnvironment environment, IServer server)
			: this(serverRole.GetType().Name, server.GetType().Name, environment.GetType().Name)
		{
		}
		
		private DuplicateAssignmentException(string targetType, string assignmentType1, string assignmentType2)
			: base(string.Format("The Assignment of {1} and {2} on to {0} is not possible as it already exists", targetType, assignmentType1, assignmentType2))
        {
        }
	}
}
