/*
 * Serializable deployment script for one location, typed as IScript of DeploymentScriptStep and
 * taken by IAgentService.StartDeployment. The constructor snapshots the release into ReleaseInfo
 * and keeps only the location's Id.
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
    public class LocationDeploymentScript : IScript<DeploymentScriptStep>
    {
        #region Constructors

        public LocationDeploymentScript(Guid deploymentUniqueIdentifier, IRelease release, ILocation location, IEnumerable<DeploymentScriptStep> steps)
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
        public IEnumerable<DeploymentScriptStep> Steps { get; set; }

        [DataMember]
        public ReleaseInfo Release { get; set; }

        #endregion
    }
}
