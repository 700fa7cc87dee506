/*
 * Exception reporting that no template handler is available for a template type. Its message names
 * the type by both Id and Name.
 */
using System;
using RENTELIO.Execution.Support.Information;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.TemplateHandling
{
    [Serializable]
    public class TemplateHandlerNotFoundException : BaseException
    {
        #region Constructors

        public TemplateHandlerNotFoundException(TemplateTypeInfo templateType)
            : base(string.Format("Unable to find a valid Template Handler for the Template Type {0} - {1}", templateType.Id, templateType.Name))
        {
        }
        
        #endregion
    }
}
