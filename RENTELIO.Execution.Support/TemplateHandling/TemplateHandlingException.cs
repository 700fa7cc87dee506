/*
 * Wraps any failure that happens while a template is handled, keeping the cause as the inner
 * exception.
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.TemplateHandling
{
    [Serializable]
    public class TemplateHandlingException : BaseException
    {
        public TemplateHandlingException(Exception innerException) :
            base("An error occurred while handling the template, please check inner exception for further details", innerException) { }
    }
}
