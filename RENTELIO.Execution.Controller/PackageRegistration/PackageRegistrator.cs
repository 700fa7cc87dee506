/*
 * Registers a deployment package for a component version, found either by ids or by names. Both
 * public overloads resolve the component first and look the version up only inside that
 * component's versions. The shared private overload then checks for missing entities and the
 * user's role, and hands the content to the package type.
 */
using System.Linq;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Users;
using RENTELIO.Execution.Controller.Exceptions;
using RENTELIO.Execution.Support.PackageRegistration;
using NailsFramework.IoC;
using NailsFramework.Persistence;

namespace RENTELIO.Execution.Controller.PackageRegistration
{
    [Lemming]
    public class PackageRegistrator : IPackageRegistrator
    {
        #region Public Interface Implementation

        /// <summary>
        /// A version id that exists but belongs to another component is not found here, so it fails
        /// as a missing "Version".
        /// </summary>
        public void RegisterPackage(int componentId, int versionId, int packageTypeId, int responsibleId,
            byte[] content, string comments)
        {
            var component = Components.GetById(componentId);
            // Checked before the version lookup because that lookup reads component.Versions.
            if (component == null)
                throw new InvalidPackageRegistrationException("Component");

            var version = component.Versions.SingleOrDefault(x => x.Id == versionId);
            var packageType = PackageTypes.GetById(packageTypeId);
            var responsible = Users.GetById(responsibleId);

            RegisterPackage(version, packageType, responsible, content, comments);
        }

        public void RegisterPackage(string componentName, string versionName, string packageTypeName,
            string responsibleUserName, byte[] content, string comments)
        {
            var component = Components.SingleOrDefault(x => x.Name == componentName);
            if (component == null)
                throw new InvalidPackageRegistrationException("Component");

            // SingleOrDefault throws if two versions of the component, or two package types or
            // users, share the given name.
            var version = component.Versions.SingleOrDefault(x => x.Name == versionName);
            var packageType = PackageTypes.SingleOrDefault(x => x.Name == packageTypeName);
            var responsible = Users.SingleOrDefault(x => x.UserName == responsibleUserName);

            RegisterPackage(version, packageType, responsible, content, comments);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs the null checks in order, version, package type, then user, so the exception names
        /// the first missing one. Developers, Managers and Administrators may register packages,
        /// and any other role gets UserActionUnauthorizedException.
        /// </summary>
        private void RegisterPackage(IVersion version, IPackageType packageType, IUser responsible, byte[] content, string comments)
        {
            if (version == null)
                throw new InvalidPackageRegistrationException("Version");

            if (packageType == null)
                throw new InvalidPackageRegistrationException("Package Type");

            if (responsible == null)
                throw new InvalidPackageRegistrationException("User Responsible");

            if (!(responsible.Is(UserRole.Developer) ||
                  responsible.Is(UserRole.Manager) || responsible.Is(UserRole.Administrator)))
                throw new UserActionUnauthorizedException("package registration", UserRole.Developer,
                    UserRole.Manager, UserRole.Administrator);

            packageType.CreatePackage(version, content, comments, true);
        }

        #endregion

        #region Properties

        [Inject]
        public IBag<User> Users { private get; set; }

        [Inject] public IBag<Component> Components { private get; set; }

        [Inject] public IBag<PackageType> PackageTypes { private get; set; }

        #endregion
    }
}
