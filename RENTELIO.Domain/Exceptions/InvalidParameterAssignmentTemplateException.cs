/*
 * Raised when a parameter's template is not the kind a deployment log entry needs. The expected
 * kind is named in the message.
 */
using System;

using RENTELIO.Support.Exceptions;

namespace RENTELIO.Domain.Exceptions
{
	[Serializable]
	class InvalidParameterAssignmentTemplateException : DomainException
	{
		public InvalidParameterAssignmentTemplateException(string expectedTemplateType)
			: base(string.Format("The Template assiged to the Parameter is not a template for {0}", expectedTemplateType))
        {
        }
	}
}
