/*
 * Base for package registration services. It resolves an IPackageRegistrator from the Nails object
 * factory when constructed and exposes it to subclasses.
 */
using NailsFramework;

namespace RENTELIO.Execution.Support.PackageRegistration
{
    public abstract class PackageRegistrationServiceBase
    {
        #region Constructors

        protected PackageRegistrationServiceBase()
        {
            PackageRegistrator = Nails.ObjectFactory.GetObject<IPackageRegistrator>();
        }
        
        #endregion

        #region Properties

        protected IPackageRegistrator PackageRegistrator { get; private set; }

        #endregion
    }
}
