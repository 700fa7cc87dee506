/*
 * Describes a template with byte content, an enabled flag and a multi-server flag. It creates and
 * removes its own typed parameters and can produce a copy of itself.
 */
using System.Collections.Generic;

namespace RENTELIO.Domain.Infrastructure
{
	public interface ITemplate : IDescribedEntity
	{
		byte[] Content { get; set; }

        bool MultipleServersSupport { get; set; }

		bool Enabled { get; set; }

		IEnumerable<IParameter> Parameters { get; }		

		ITemplateType Type { get; }

		IParameter CreateParameter(string name, string description, ParameterType type);
		
		void RemoveParameter(IParameter parameter);
		
		ITemplate CreateCopy();
	}
}
