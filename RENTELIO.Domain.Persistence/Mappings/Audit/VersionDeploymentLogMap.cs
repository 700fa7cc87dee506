using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Persistence.Mappings.Audit
{
	public class VersionDeploymentLogMap : EntityMap<VersionDeploymentLog>
	{
		public VersionDeploymentLogMap()
		{
			References(x => x.ReleaseDeploymentLog).Class<ReleaseDeploymentLog>();
			References(x => x.Version).Class<Version>();
			// Nullable to match the nullable template references on the definitions these values
			// are copied from.
			References(x => x.ActivationTemplate).Class<ActivationTemplate>().Nullable();
			References(x => x.DeactivationTemplate).Class<DeactivationTemplate>().Nullable();
			References(x => x.DeploymentTemplate).Class<DeploymentTemplate>().Nullable();
			// Filled through the parameters field, because the property has no setter.
			HasMany<ParameterDeploymentLog>(x => x.Parameters).Access.CamelCaseField();
		}
	}
}
