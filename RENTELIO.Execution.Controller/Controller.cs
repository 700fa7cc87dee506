/*
 * Coordinates a release deployment across locations in three stages, deactivation, deployment and
 * activation, each run by a remote agent per location. InitiateDeployment validates the request,
 * persists a ReleaseDeploymentLog and registers a DeploymentState in the shared
 * DeploymentStateRepository.Instance, keyed by the log's unique identifier. Each stage starts
 * agents for all locations, and the public Notify*Completed callbacks count finished locations
 * down. When a stage reaches zero remaining, the next stage starts, and after activation
 * EndDeployment closes the log. Locations that failed an earlier stage are skipped, but they still
 * count as done so every stage can finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Execution.Controller.Exceptions;
using RENTELIO.Execution.Controller.Support;
using RENTELIO.Execution.Support;
using RENTELIO.Execution.Support.Contracts;
using RENTELIO.Execution.Support.DeploymentInitiation;
using RENTELIO.Execution.Support.Exceptions;
using RENTELIO.Execution.Support.Scripting;
using NailsFramework.IoC;
using NailsFramework.Persistence;

namespace RENTELIO.Execution.Controller
{
    [Lemming]
    public class Controller : IController, IControllerService, IDeploymentInitiator
    {
        /// <summary>
        /// Injected persistence bags. The rest of the class only reads them through the private
        /// getters.
        /// </summary>
        [Inject]
        public IBag<Release> Releases { private get; set; }
        [Inject]
        public IBag<RENTELIO.Domain.Operations.Environment> Environments { private get; set; }

        [Inject] public IBag<User> Users { private get; set; }
        [Inject] public IBag<Location> Locations { private get; set; }

        [Inject]
        public IBag<ReleaseDeploymentLog> DeploymentLogs { private get; set; }

        #region IDeploymentInitiator Implementation

        /// <summary>
        /// Looks each argument up by name. SingleOrDefault yields null when nothing matches, which
        /// Deploy reports as an invalid initiation, and it throws when more than one entity shares
        /// the name.
        /// </summary>
        public virtual Guid InitiateDeployment(string releaseName, string targetEnvironmentName, string responsibleUserName)
        {
            var release = Releases.SingleOrDefault(x => x.Name == releaseName);
            var environment = Environments.SingleOrDefault(x => x.Name == targetEnvironmentName);
            var responsible = Users.SingleOrDefault(x => x.UserName == responsibleUserName);

            return Deploy(release, environment, responsible);
        }

        public virtual Guid InitiateDeployment(int releaseId, int targetEnvironmentId, int responsibleId)
        {
            return Deploy(
                Releases.GetById(releaseId),
                Environments.GetById(targetEnvironmentId),
                Users.GetById(responsibleId));
        }

        /// <summary>
        /// Checks are ordered: missing entities first, then the user's role, then packages. Only
        /// Environment Managers or Administrators may deploy, and every version in the release
        /// needs an active package. The returned identifier is the key that agents and the Notify
        /// callbacks use to find this deployment.
        /// </summary>
        private Guid Deploy(IRelease release, IEnvironment targetEnvironment, IUser responsible)
        {
            if (release == null)
                throw new InvalidDeploymentInitiationException("Release");

            if (targetEnvironment == null)
                throw new InvalidDeploymentInitiationException("Target Environment");

            if (responsible == null)
                throw new InvalidDeploymentInitiationException("Responsible User");

            if (!(responsible.Is(UserRole.EnvironmentManager) || responsible.Is(UserRole.Administrator)))
                throw new UserActionUnauthorizedException("deployment initiation", UserRole.EnvironmentManager, UserRole.Administrator);

            var versionsWithoutPackage = release.Versions.Where(x => x.ActivePackage == null);
            if (versionsWithoutPackage.Count() > 0)
                throw new MissingVersionDeploymentPackageException(versionsWithoutPackage);

            // The log is stored before the state exists because every later stage writes details
            // to it, looked up by its identifier.
            var deploymentLog = new ReleaseDeploymentLog(release, targetEnvironment, responsible);

            DeploymentLogs.Put(deploymentLog);

            var deploymentState = new DeploymentState(deploymentLog.DeploymentUniqueIdentifier, release, targetEnvironment);
            // Registered before any agent starts, because StartDeactivation's error path calls
            // NotifyDeactivationCompleted at once, and that looks the state up in the repository.
            DeploymentStateRepository.Instance.Add(deploymentState);

            deploymentLog.Start();

            StartDeactivation(deploymentState);

            return deploymentLog.DeploymentUniqueIdentifier;
        }

        private void StartDeactivation(IDeploymentState deploymentState)
        {
            // One agent call per location script. A failure to reach or start an agent is logged
            // and then reported as an errored completion, so the remaining-deactivations count
            // still falls and the deployment cannot stall on that location.
            foreach (LocationDeactivationScript locationDeactivationScript in deploymentState.DeactivationScripts)
            {
                IAgentService agentService = null;
                try
                {
                    var location = Locations.GetById(locationDeactivationScript.LocationId);

                    agentService = AgentServiceProxyFactory.Instance.Create(location.DeploymentAgent);

                    agentService.StartDeactivation(locationDeactivationScript);
                }
                catch (Exception ex)
                {
                    LogStageStartError(locationDeactivationScript.DeploymentUniqueIdentifier, "Deactivation", locationDeactivationScript.LocationId, ex);
                    NotifyDeactivationCompleted(locationDeactivationScript.DeploymentUniqueIdentifier, locationDeactivationScript.LocationId, GeneralDeactivationErrorMessage, true);
                }
                finally
                {
                    // The proxy is released whether or not the start call succeeded. It stays null
                    // if the location lookup or Create threw.
                    if (agentService != null)
                        AgentServiceProxyFactory.Instance.Dispose(agentService);
                }
            }
        }

        /// <summary>
        /// Callback for one location's deactivation result, also called directly on start failures.
        /// Recording an error here is what later makes LocationHasErrors skip this location's
        /// deployment and activation.
        /// </summary>
        public virtual void NotifyDeactivationCompleted(Guid deploymentUniqueIdentifier, int locationId, string details, bool error)
        {
            var deploymentState = DeploymentStateRepository.Instance.Get(deploymentUniqueIdentifier);
            int remainingDeactivations = deploymentState.NotifyDeactivationCompleted(locationId, error);

            LogStageCompleted(deploymentUniqueIdentifier, "Deactivation", locationId, details, error);
            // Only the final deactivation notification starts the deployment stage. Earlier ones
            // just log.
            if (remainingDeactivations == 0)
            {
                StartDeployment(deploymentState);
            }
        }

        private void StartDeployment(IDeploymentState deploymentState)
        {
            foreach (LocationDeploymentScript locationDeploymentScript in deploymentState.DeploymentScripts)
            {
                IAgentService agentService = null;
                try
                {
                    // A location that errored in an earlier stage gets no deployment.
                    // SkipDeployment still counts it as done.
                    if (!deploymentState.LocationHasErrors(locationDeploymentScript.LocationId))
                    {
                        var location = Locations.GetById(locationDeploymentScript.LocationId);

                        agentService = AgentServiceProxyFactory.Instance.Create(location.DeploymentAgent);

                        agentService.StartDeployment(locationDeploymentScript);
                    }
                    else
                    {
                        // If every location is skipped, the last skip brings the count to zero and
                        // starts activation from inside this loop.
                        this.SkipDeployment(deploymentState, locationDeploymentScript.LocationId);
                    }
                }
                catch (Exception ex)
                {
                    LogStageStartError(locationDeploymentScript.DeploymentUniqueIdentifier, "Deployment", locationDeploymentScript.LocationId, ex);
                    NotifyDeploymentCompleted(locationDeploymentScript.DeploymentUniqueIdentifier, locationDeploymentScript.LocationId, GeneralDeploymentErrorMessage, true);
                }
                finally
                {
                    if (agentService != null)
                        AgentServiceProxyFactory.Instance.Dispose(agentService);
                }
            }
        }

        /// <summary>
        /// Logs the skip and counts the location as done without an error. Its earlier error is
        /// already held in the state.
        /// </summary>
        private void SkipDeployment(IDeploymentState deploymentState, int locationId)
        {
            LogStageSkipped(deploymentState.DeploymentUniqueIdentifier, "Deployment", locationId);
            OnDeploymentDone(deploymentState, locationId);
        }

        public virtual void NotifyDeploymentCompleted(Guid deploymentUniqueIdentifier, int locationId, string details, bool error)
        {
            var deploymentState = DeploymentStateRepository.Instance.Get(deploymentUniqueIdentifier);

            LogStageCompleted(deploymentUniqueIdentifier, "Deployment", locationId, details, error);
            OnDeploymentDone(deploymentState, locationId, error);
        }

        /// <summary>
        /// Shared by real completions and skips. Only the call that drops the remaining count to
        /// zero starts activation.
        /// </summary>
        private void OnDeploymentDone(IDeploymentState deploymentState, int locationId, bool error = false)
        {
            int remainingDeployments = deploymentState.NotifyDeploymentCompleted(locationId, error);
            if (remainingDeployments == 0)
            {
                StartActivation(deploymentState);
            }
        }

        private void StartActivation(IDeploymentState deploymentState)
        {
            foreach (LocationActivationScript locationActivationScript in deploymentState.ActivationScripts)
            {
                IAgentService agentService = null;
                try
                {
                    // Same rule as deployment: locations with recorded errors are skipped, so a
                    // failed location is never activated.
                    if (!deploymentState.LocationHasErrors(locationActivationScript.LocationId))
                    {
                        var location = Locations.GetById(locationActivationScript.LocationId);

                        agentService = AgentServiceProxyFactory.Instance.Create(location.DeploymentAgent);

                        agentService.StartActivation(locationActivationScript);
                    }
                    else
                    {
                        this.SkipActivation(deploymentState, locationActivationScript.LocationId);
                    }
                }
                catch (Exception ex)
                {
                    LogStageStartError(locationActivationScript.DeploymentUniqueIdentifier, "Activation", locationActivationScript.LocationId, ex);
                    NotifyActivationCompleted(locationActivationScript.DeploymentUniqueIdentifier, locationActivationScript.LocationId, GeneralActivationErrorMessage, true);
                }
                finally
                {
                    if (agentService != null)
                        AgentServiceProxyFactory.Instance.Dispose(agentService);
                }
            }
        }

        private void SkipActivation(IDeploymentState deploymentState, int locationId)
        {
            LogStageSkipped(deploymentState.DeploymentUniqueIdentifier, "Activation", locationId);
            OnActivationDone(deploymentState, locationId);
        }

        public virtual void NotifyActivationCompleted(Guid deploymentUniqueIdentifier, int locationId, string details,
            bool error)
        {
            var deploymentState = DeploymentStateRepository.Instance.Get(deploymentUniqueIdentifier);

            LogStageCompleted(deploymentUniqueIdentifier, "Activation", locationId, details, error);
            OnActivationDone(deploymentState, locationId, error);
        }

        /// <summary>
        /// The last activation, real or skipped, ends the deployment.
        /// </summary>
        private void OnActivationDone(IDeploymentState deploymentState, int locationId, bool error = false)
        {
            int remainingActivations = deploymentState.NotifyActivationCompleted(locationId, error);
            if (remainingActivations == 0)
            {
                EndDeployment(deploymentState);
            }
        }

        /// <summary>
        /// Closes the log with the state's overall result. Only a successful deployment is
        /// registered on the target environment, and only a successful production deployment marks
        /// the release as released. The state is then dropped from the shared repository, so it no
        /// longer holds this deployment.
        /// </summary>
        private void EndDeployment(IDeploymentState deploymentState)
        {
            var log = DeploymentLogs.SingleOrDefault(x => x.DeploymentUniqueIdentifier == deploymentState.DeploymentUniqueIdentifier);
            log.End(deploymentState.Successful);

            if (deploymentState.Successful)
            {
                log.Environment.RegisterReleaseDeployment(log.Release);

                if (log.Environment.IsProduction)
                    log.Release.SetReleased();
            }

            DeploymentStateRepository.Instance.Remove(deploymentState);
        }

        /// <summary>
        /// Appends two entries to the deployment log: a summary line naming the stage and location
        /// name, then the agent's details text.
        /// </summary>
        private void LogStageCompleted(Guid deploymentUniqueIdentifier, string stage, int locationId, string details, bool error)
        {
            var log = DeploymentLogs.SingleOrDefault(x => x.DeploymentUniqueIdentifier == deploymentUniqueIdentifier);

            var location = Locations.GetById(locationId);

            string description = error
                ? string.Format("The {0} stage ended with errors in location {1}", stage, location.Name)
                : string.Format("The {0} stage successfully ended in location {1}", stage, location.Name);

            log.AppendDetails(description);
            log.AppendDetails(details);
        }

        /// <summary>
        /// Records the full exception text, stack trace included, under a line saying which stage
        /// could not start at which location.
        /// </summary>
        private void LogStageStartError(Guid deploymentUniqueIdentifier, string stage, int locationId, Exception ex)
        {
            var log = DeploymentLogs.SingleOrDefault(x => x.DeploymentUniqueIdentifier == deploymentUniqueIdentifier);

            var location = Locations.GetById(locationId);

            string description = string.Format("The {0} stage failed to start in location {1}", stage, location.Name);

            log.AppendDetails(description);
            log.AppendDetails(ex.ToString());
        }

        private void LogStageSkipped(Guid deploymentUniqueIdentifier, string stage, int locationId)
        {
            var log = DeploymentLogs.SingleOrDefault(x => x.DeploymentUniqueIdentifier == deploymentUniqueIdentifier);

            var location = Locations.GetById(locationId);

            string description = string.Format("The {0} stage was skipped in location {1} due to previous errors", stage, location.Name);

            log.AppendDetails(description);
        }

        #endregion

        #region Constants

        /// <summary>
        /// Used as the details text when a stage could not even be started at a location.
        /// </summary>
        private const string GeneralDeactivationErrorMessage = "The Deactivation failed due to a previous error";
        private const string GeneralDeploymentErrorMessage = "The Deployment failed due to a previous error";
        private const string GeneralActivationErrorMessage = "The Activation failed due to a previous error";

        #endregion
    }
}
