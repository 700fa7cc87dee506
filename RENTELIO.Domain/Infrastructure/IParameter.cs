/*
 * Lists the value types a template parameter can have and describes a parameter belonging to a
 * template.
 */
namespace RENTELIO.Domain.Infrastructure
{
	public enum ParameterType
	{
		String,
		Integer,
		Decimal,
		Boolean,
		DateTime,
		UniqueIdentifier,
		Xml
	}

	public interface IParameter : IDescribedEntity
	{
		ITemplate Template { get; }
		
		ParameterType Type { get; set; }

		void RemoveFromTemplate();
	}
}
