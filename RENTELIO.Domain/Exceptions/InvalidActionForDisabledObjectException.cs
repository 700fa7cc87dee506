/*
 * Adds to the action text the runtime type name of the object that is not enabled.
 */
using System;

namespace RENTELIO.Domain.Exceptions
{
	[Serializable]
	class InvalidActionForDisabledObjectException : InvalidActionException
	{
		public InvalidActionForDisabledObjectException(string action, Type objectType)
			: base(string.Format("{0} as the {1} is not enabled", action, objectType.Name))
        {
        }
	}
}
