/*
 * Carries a caller-supplied message for a parameter value that a definition rejects.
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Domain.Exceptions
{
    [Serializable]
    class InvalidParameterValueDefinitionException : DomainException
    {

        public InvalidParameterValueDefinitionException(string message)
            : base(message)
        {
        }
    }
}
