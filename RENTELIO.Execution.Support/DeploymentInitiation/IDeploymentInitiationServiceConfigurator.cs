/*
 * Contract for configurators with paired SetUp and TearDown operations.
 */
namespace RENTELIO.Execution.Support.DeploymentInitiation
{
    public interface IDeploymentInitiationServiceConfigurator
    {
        void SetUp();
        void TearDown();
    }
}
