/*
 * Domain exception carrying a message from the caller. It is raised when an object already has a
 * parent.
 */
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Domain.Exceptions
{
	class ParentAlreadyAssignedException : DomainException
	{
		public ParentAlreadyAssignedException(string message)
			: base(message)
        {
        }
	}
}
