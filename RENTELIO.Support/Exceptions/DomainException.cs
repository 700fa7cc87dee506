/*
 * Serializable exception for domain errors whose two constructors pass message and inner exception
 * straight to BaseException.
 */
using System;

namespace RENTELIO.Support.Exceptions
{
    [Serializable]
    public class DomainException : BaseException
    {
        public DomainException(string message)
            : base(message)
        {
        }

        public DomainException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
