/*
 * Holds one deployment's master plan: a DeploymentScriptStep for each version, built for the
 * target environment. CreateLocationSpecific derives a per-location script from clones of only the
 * steps whose component is in the included set. It then gives each cloned step the location's
 * enabled servers that hold the component's required server role in the target environment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Execution.Support.Information;
using RENTELIO.Execution.Support.Scripting;

namespace RENTELIO.Execution.Controller.Support
{
  internal class MasterDeploymentScript
  {
    public IEnvironment TargetEnvironment { get; private set; }

    public Guid DeploymentUniqueIdentifier { get; private set; }

    public IEnumerable<DeploymentScriptStep> Steps { get; private set; }

    public IRelease Release { get; private set; }

    public MasterDeploymentScript(
      Guid deploymentUniqueIdentifier, IRelease release,
      IEnumerable<IVersion> versions, IEnvironment targetEnvironment) {
      this.DeploymentUniqueIdentifier = deploymentUniqueIdentifier;
      this.Release = release;
      this.TargetEnvironment = targetEnvironment;
      // ToArray builds the steps once, so every location clones the same stored instances instead
      // of creating new ones on each enumeration.
      this.Steps = versions.Select(
        x => new DeploymentScriptStep(x, targetEnvironment)).ToArray();
    }

    public LocationDeploymentScript CreateLocationSpecific(
      ILocation location, IEnumerable<IComponent> includedComponents) {
      // Steps are matched to components by Id, not by reference.
      Int32[] includedComponentIds =
        includedComponents.Select(x => x.Id).ToArray();
      // in order to prevent cross-influences we clone each deployment script step
      LocationDeploymentScript locationSpecificScript =
        new LocationDeploymentScript(this.DeploymentUniqueIdentifier,
          this.Release, location,
          this.Steps.Where(x => includedComponentIds.Contains(x.Version.Component.Id))
          .Select(x => x.Clone()).ToArray());
      // determine and set servers for each deployment script step
      foreach (DeploymentScriptStep step in locationSpecificScript.Steps)
      {
        // The steps were already filtered by these ids, so First finds a match for each of them.
        IComponent component = includedComponents.First(x => x.Id
          == step.Version.Component.Id);
        // Example: a component that needs role 3, deploying to environment 7, gets every enabled
        // server with a role-3 assignment for environment 7. If there are none, TargetServers is
        // an empty array.
        IEnumerable<IServer> serverCandidates = location.Servers.Where(
          x => x.Enabled
          && x.Assignments.Count(y =>
            y.ServerRole.Id == component.RequiredServerRole.Id
            && y.Environment.Id == this.TargetEnvironment.Id) > 0);
        step.TargetServers = serverCandidates.Select(x =>
          new ServerInfo(x)).ToArray();
      }
      return locationSpecificScript;
    }
  }
}
