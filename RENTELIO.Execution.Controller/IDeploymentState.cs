/*
 * Contract for tracking one deployment's progress across locations. Deployment, activation and
 * deactivation completions are reported per location with an error flag. Callers can read pending
 * counts, error counts, overall success and the location scripts for each of the three phases.
 */
using System;
using RENTELIO.Execution.Support.Scripting;
using System.Collections.Generic;

namespace RENTELIO.Execution.Controller
{
  internal interface IDeploymentState
  {
    Guid DeploymentUniqueIdentifier { get; }

    Boolean LocationHasErrors(Int32 locationId);

    Int32 NotifyActivationCompleted(Int32 locationId, Boolean error);

    Int32 NotifyDeactivationCompleted(Int32 locationId, Boolean error);

    Int32 NotifyDeploymentCompleted(Int32 locationId, Boolean error);

    Boolean Successful { get; }

    Int32 PendingDeployments { get; }

    Int32 PendingActivations { get; }

    Int32 PendingDeactivations { get; }

    Int32 DeploymentErrors { get; }

    Int32 ActivationErrors { get; }

    Int32 DeactivationErrors { get; }

    IEnumerable<LocationDeploymentScript> DeploymentScripts { get; }

    IEnumerable<LocationActivationScript> ActivationScripts { get; }

    IEnumerable<LocationDeactivationScript> DeactivationScripts { get; }
  }
}
