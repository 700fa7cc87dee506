/*
 * Base domain exception whose message is "Is not possible to " followed by the action text.
 */
using System;

using RENTELIO.Support.Exceptions;
using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Exceptions
{
	[Serializable]
	class InvalidActionException : DomainException
	{
		public InvalidActionException(string action)
			: base(string.Format("Is not possible to {0}", action))
        {
        }
	}
}
