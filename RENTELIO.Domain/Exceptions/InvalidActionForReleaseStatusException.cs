/*
 * Builds the message from an action and a status, for example "Is not possible to add Version for
 * a Released Release".
 */
using System;

using RENTELIO.Support.Exceptions;
using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Exceptions
{
	[Serializable]
	class InvalidActionForReleaseStatusException : InvalidActionException
	{
		public InvalidActionForReleaseStatusException(string action, ReleaseStatus status)
			: base(string.Format("{0} for a {1} Release", action, status))
        {
        }
	}
}
