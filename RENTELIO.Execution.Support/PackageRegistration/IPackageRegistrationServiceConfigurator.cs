/*
 * Contract for configurators with paired SetUp and TearDown operations.
 */
namespace RENTELIO.Execution.Support.PackageRegistration
{
    public interface IPackageRegistrationServiceConfigurator
    {
        void SetUp();
        void TearDown();
    }
}
