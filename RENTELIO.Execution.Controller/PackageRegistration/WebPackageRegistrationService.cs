/*
 * Exposes two WCF operations that register a package's binary content and comments. One identifies
 * the component, version, package type and responsible user by ids, the other by names. Each
 * passes its arguments unchanged to PackageRegistrator.RegisterPackage.
 */
using System.ServiceModel;

using RENTELIO.Execution.Support.PackageRegistration;

namespace RENTELIO.Execution.Controller.PackageRegistration
{
	[ServiceContract(Namespace = "http://rentelio.org/PackageRegistration/Web")]
	public sealed class WebPackageRegistrationService : PackageRegistrationServiceBase
	{
		[OperationContract]
		public void RegisterPackageByIDs(
			int componentId,
			int versionId,
			int packageTypeId,
			int responsibleId,
			byte[] content,
			string comments)
		{
			PackageRegistrator.RegisterPackage(componentId, versionId, packageTypeId, responsibleId, content, comments);
		}

		[OperationContract]
		public void RegisterPackageByNames(
			string componentName,
			string versionName,
			string packageTypeName,
			string responsibleUserName,
			byte[] content,
			string comments)
		{
			PackageRegistrator.RegisterPackage(componentName, versionName, packageTypeName, responsibleUserName, content, comments);
		}
	}
}
