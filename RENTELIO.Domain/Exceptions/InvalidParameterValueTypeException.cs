/*
 * Reports an attempt to assign a value of one parameter type to a parameter declared with another.
 */
using System;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Domain.Exceptions
{
    [Serializable]
    class InvalidParameterValueTypeException : DomainException
    {
        /// <summary>
        /// The placeholders are swapped on purpose: for expected X and actual Y the message reads
        /// "You can't assign a Y value to a X paramater".
        /// </summary>
        public InvalidParameterValueTypeException(ParameterType expectedType, ParameterType actualType)
            : base(string.Format("You can't assign a {1} value to a {0} paramater", expectedType, actualType))
        {
        }
    }
}
