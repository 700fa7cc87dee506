/*
 * Implements IControllerService by passing each notification, with its arguments unchanged, to an
 * IControllerService obtained from the Nails object factory, so a type with a public parameterless
 * constructor can stand in for the container-built controller.
 */
using System;
using RENTELIO.Execution.Support.Contracts;
using NailsFramework;

namespace RENTELIO.Execution.Controller.Service
{
    internal class ControllerServiceWCFWrapper : IControllerService
    {
        private IControllerService Controller { get; set; }

        /// <summary>
        /// This needs Nails to be initialized first, as Program.ConfigureNails does before the
        /// service runs; the wrapper resolves once and keeps the result for all later calls.
        /// </summary>
        public ControllerServiceWCFWrapper()
        {
            Controller = Nails.ObjectFactory.GetObject<IControllerService>();
        }

        public void NotifyDeactivationCompleted(Guid deploymentUniqueIdentifier, int locationId, string details, bool error)
        {
            Controller.NotifyDeactivationCompleted(deploymentUniqueIdentifier, locationId, details, error);
        }

        public void NotifyDeploymentCompleted(Guid deploymentUniqueIdentifier, int locationId, string details, bool error)
        {
            Controller.NotifyDeploymentCompleted(deploymentUniqueIdentifier, locationId, details, error);
        }

        public void NotifyActivationCompleted(Guid deploymentUniqueIdentifier, int locationId, string details, bool error)
        {
            Controller.NotifyActivationCompleted(deploymentUniqueIdentifier, locationId, details, error);
        }
    }
}
