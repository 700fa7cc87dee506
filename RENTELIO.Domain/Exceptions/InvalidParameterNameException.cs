/*
 * Raised by Parameter when a name matches a reserved name. The rejected name is quoted in the
 * message.
 */
using System;

using RENTELIO.Support.Exceptions;
using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Exceptions
{
	[Serializable]
	class InvalidParameterNameException : DomainException
	{
		public InvalidParameterNameException(string name)
			: base(string.Format("The name {0} can't be used for the parameter as it is reserved for system's purposes", name))
        {
        }
	}
}
