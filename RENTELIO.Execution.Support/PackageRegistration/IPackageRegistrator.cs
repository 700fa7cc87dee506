/*
 * Registers package content for a component version, with package type, responsible user and
 * comments, given as ids or as names.
 */
namespace RENTELIO.Execution.Support.PackageRegistration
{
    public interface IPackageRegistrator
    {
        #region Operations

        void RegisterPackage(int componentId, int versionId, int packageTypeId, int responsibleId, byte[] content, string comments);
        void RegisterPackage(string componentName, string versionName, string packageTypeName, string responsibleUserName, byte[] content, string comments);

        #endregion
    }
}
