/*
 * Runs a template as prepare, execute and release steps left to subclasses, adding the target
 * server addresses as an extra parameter. A template with MultipleServersSupport runs once for all
 * servers with TargetServersAddresses. Any other template runs once per server with
 * TargetServerAddress. In both cases ReleaseTemplate follows every PrepareTemplate call that
 * returned, even when execution throws, and progress lines go to the shared details builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.TemplateHandling
{
    public abstract class TemplateHandlerBase : ITemplateHandler
    {
        #region Operations

        public void ExecuteTemplate(TemplateInfo template, IEnumerable<ParameterValueInfo> parameterValues, IEnumerable<ParameterValueInfo> additionalParameterValues, IEnumerable<ServerInfo> targetServers, StringBuilder detailsBuilder)
        {
            // For example, servers with addresses a and b give one run here with
            // TargetServersAddresses "a; b". Otherwise the loop below makes two runs, with
            // TargetServerAddress "a" and then "b".
            if (template.MultipleServersSupport)
            {
                // Concat is lazy, so the combined sequence is re-enumerated each time a subclass
                // reads it, with the reserved value last.
                var stepParameterValues = parameterValues.Concat(additionalParameterValues).Concat(GetTargetServersAddressesParameter(targetServers));
                PrepareTemplate(template, stepParameterValues, detailsBuilder);
                // PrepareTemplate sits outside the try, so ReleaseTemplate runs only after it has
                // returned.
                try
                {
                    detailsBuilder.AppendFormat("Executing {0} template for {1} target servers", template.Name, targetServers.Count()).AppendLine();
                    ExecuteTemplate(template, stepParameterValues, detailsBuilder);
                    detailsBuilder.AppendFormat("Finisihed executing {0} template for {1} target servers", template.Name, targetServers.Count()).AppendLine();
                }
                finally
                {
                    ReleaseTemplate(template, detailsBuilder);
                }
            }
            else
            {
                // With no servers nothing runs. An exception for one server leaves the loop, so
                // later servers are not processed.
                foreach (var targetServer in targetServers)
                {
                    // A fresh sequence is built for each server, so each run sees only its own
                    // address.
                    var stepParameterValues = parameterValues.Concat(additionalParameterValues).Concat(GetTargetServerAddressParameter(targetServer));
                    PrepareTemplate(template, stepParameterValues, detailsBuilder);
                    try
                    {
                        detailsBuilder.AppendFormat("Executing {0} template for target server {1}", template.Name, targetServer.Name).AppendLine();
                        ExecuteTemplate(template, stepParameterValues, detailsBuilder);
                        detailsBuilder.AppendFormat("Finisihed executing {0} template for target server {1}", template.Name, targetServer.Name).AppendLine();
                    }
                    finally
                    {
                        ReleaseTemplate(template, detailsBuilder);
                    }
                }
            }
        }

        #region Auxiliary Operations

        private IEnumerable<ParameterValueInfo> GetTargetServerAddressParameter(ServerInfo targetServer)
        {
            return new[]
            {
                ParameterValueInfo.CreateAdditionalParameterValue(ParameterValueInfo.ReservedParameterNames.TargetServerAddress, targetServer.Address)
            };
        }

		private IEnumerable<ParameterValueInfo> GetTargetServersAddressesParameter(IEnumerable<ServerInfo> targetServers)
		{
			// Addresses are joined in server order, with "; " between them, into one string value.
			return new[]
			{
				ParameterValueInfo.CreateAdditionalParameterValue(
					ParameterValueInfo.ReservedParameterNames.TargetServersAddresses,
					string.Join("; ", targetServers.Select(x => x.Address).ToArray()))
			};
		}

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Receives the same template and parameter sequence that ExecuteTemplate then gets.
        /// </summary>
        protected abstract void PrepareTemplate(TemplateInfo template, IEnumerable<ParameterValueInfo> parameterValues, StringBuilder detailsBuilder);
		protected abstract void ExecuteTemplate(TemplateInfo template, IEnumerable<ParameterValueInfo> parameterValues, StringBuilder detailsBuilder);
        /// <summary>
        /// Called from a finally block after every PrepareTemplate that returned.
        /// </summary>
        protected abstract void ReleaseTemplate(TemplateInfo template, StringBuilder detailsBuilder);

        #endregion

        #endregion
    }
}
