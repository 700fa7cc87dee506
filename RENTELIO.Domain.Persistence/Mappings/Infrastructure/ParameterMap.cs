using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	/// <summary>
	/// Type decides which serializer ParameterDeploymentLog uses for this parameter's values.
	/// </summary>
	public class ParameterMap : DescribedEntityMap<Parameter>
	{
		public ParameterMap()
		{
			Map(x => x.Type);
			References(x => x.Template).Class<Template>();
		}
	}
}
