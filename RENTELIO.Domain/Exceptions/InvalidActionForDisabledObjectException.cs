using System;

namespace RENTELIO.Domain.Exceptions
{
	[Serializable]
	class InvalidActionForDisabledObjectException : InvalidActionException
	{
		public InvalidActionForDisabledObjectException(string message, Type objectType)
			: base(string.Format("Unable to {0} as the {1} is not enabled", message, objectType.Name))
        {
        }
	}
}
