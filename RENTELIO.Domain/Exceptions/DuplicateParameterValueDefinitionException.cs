/*
 * Signals a second value for a parameter where only one is allowed, either a second default value
 * or a second value for the same environment.
 */
using System;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Domain.Exceptions
{
    [Serializable]
    class DuplicateParameterValueDefinitionException : DomainException
    {
        /// <summary>
        /// Used for the per-environment case; the message names both the parameter and the
        /// environment.
        /// </summary>
        public DuplicateParameterValueDefinitionException(IParameter parameter, IEnvironment environment)
            : base(string.Format("The Value of the {0} Parameter was already defined for the {1} Environment", parameter.Name, environment.Name))
        {
        }

        /// <summary>
        /// Used for the default-value case; the message names only the parameter.
        /// </summary>
        public DuplicateParameterValueDefinitionException(IParameter parameter)
            : base(string.Format("The default Value of the {0} Parameter was already defined", 
			parameter.Name))
        {
        }
    }
}
