/*
 * Runs a template with its parameter values and additional values against target servers,
 * appending progress text to the StringBuilder it is given.
 */
using System.Collections.Generic;
using System.Text;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.TemplateHandling
{
    public interface ITemplateHandler
    {
        #region Operations

        void ExecuteTemplate(TemplateInfo template, IEnumerable<ParameterValueInfo> parameterValues, IEnumerable<ParameterValueInfo> additionalParameterValues, IEnumerable<ServerInfo> targetServers, StringBuilder detailsBuilder);

        #endregion
    }
}
