/*
 * Describes a template type that creates activation, deactivation and deployment templates from a
 * name, description and content, and lists and removes them. It also names the converter type and
 * the view used to edit template content.
 */
using System.Collections.Generic;

namespace RENTELIO.Domain.Infrastructure
{
	public interface ITemplateType : IDescribedEntity
	{
		bool Enabled { get; set; }

		IEnumerable<ITemplate> Templates { get; }
		
		IActivationTemplate CreateActivationTemplate(string name, string description, byte[] content);

		IDeactivationTemplate CreateDeactivationTemplate(string name, string description, byte[] content);
		
		IDeploymentTemplate CreateDeploymentTemplate(string name, string description, byte[] content);
		
		void RemoveTemplate(ITemplate template);

		string TemplateContentEditorConverterType { get; set; }

		string TemplateContentEditorViewName { get; set; }
	}
}
