using RENTELIO.Execution.Support.Contracts;
using RENTELIO.Execution.Support.DeploymentInitiation;

namespace RENTELIO.Execution.Controller
{
    /// <summary>
    /// Joins both contracts so a single registration can serve either role.
    /// </summary>
    public interface IController : IControllerService, IDeploymentInitiator
    {
    }
}
