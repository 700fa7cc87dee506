/*
 * Abstract base for serializable script steps. It turns a template, its parameter values and
 * optional target servers into snapshot objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.Scripting
{
    [DataContract]
    public abstract class ScriptStep
    {
        protected ScriptStep()
        {
        }

        /// <summary>
        /// Leaves TargetServers null; callers that need servers use the other constructor.
        /// </summary>
        protected ScriptStep(ITemplate template, IEnumerable<IParameterValue> parameterValues)
        {
            Template = new TemplateInfo(template);
            // ToArray evaluates the projection once, so the step holds a fixed snapshot instead of
            // re-reading the source.
            ParameterValues = parameterValues.Select(x => new ParameterValueInfo(x)).ToArray();
        }
        protected ScriptStep(ITemplate template, IEnumerable<IParameterValue> parameterValues, IEnumerable<IServer> targetServers)
        {
            Template = new TemplateInfo(template);
            ParameterValues = parameterValues.Select(x => new ParameterValueInfo(x)).ToArray();
            // Each server becomes a ServerInfo holding only its name and address.
            TargetServers = targetServers.Select(x => new ServerInfo(x)).ToArray();
        }

        [DataMember]
        public TemplateInfo Template { get; set; }
        [DataMember]
        public IEnumerable<ParameterValueInfo> ParameterValues { get; set; }
        [DataMember]
        public IEnumerable<ServerInfo> TargetServers { get; set; }
    }
}
