/*
 * Serializable deactivation script for one location, typed as IScript of DeactivationScriptStep
 * and taken by IAgentService.StartDeactivation. The constructor snapshots the release into
 * ReleaseInfo and keeps only the location's Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.Scripting
{
    [DataContract]
    public class LocationDeactivationScript : IScript<DeactivationScriptStep>
    {
        #region Constructors

        public LocationDeactivationScript(Guid deploymentUniqueIdentifier, IRelease release, ILocation location, IEnumerable<DeactivationScriptStep> steps)
        {
            DeploymentUniqueIdentifier = deploymentUniqueIdentifier;
            Release = new ReleaseInfo(release);
            LocationId = location.Id;
            // The sequence is stored as given, not copied. A lazy query runs again each time Steps
            // is enumerated, including during serialization.
            Steps = steps;
        }

        #endregion

        #region Properties

        [DataMember]
        public Guid DeploymentUniqueIdentifier { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public IEnumerable<DeactivationScriptStep> Steps { get; set; }

        [DataMember]
        public ReleaseInfo Release { get; set; }

        #endregion
    }
}
