/*
 * Serializable activation script for one location within a deployment. It holds the deployment's
 * identifier, a snapshot of the release, the location's Id and the activation steps to run.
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
    public class LocationActivationScript : IScript<ActivationScriptStep>
    {
        /// <summary>
        /// Stores only the location's Id and a release snapshot, so no domain object is serialized;
        /// the steps sequence is kept as passed.
        /// </summary>
        public LocationActivationScript(Guid deploymentUniqueIdentifier, IRelease release, ILocation location,
            IEnumerable<ActivationScriptStep> steps)
        {
            DeploymentUniqueIdentifier = deploymentUniqueIdentifier;
            Release = new ReleaseInfo(release);
            LocationId = location.Id;
            Steps = steps;
        }

        /// <summary>
        /// Links this location's script to the deployment it belongs to.
        /// </summary>
        [DataMember]
        public Guid DeploymentUniqueIdentifier { get; set; }
        [DataMember]
        public int LocationId { get; set; }
        [DataMember]
        public IEnumerable<ActivationScriptStep> Steps { get; set; }
        [DataMember]
        public ReleaseInfo Release { get; set; }
    }
}
