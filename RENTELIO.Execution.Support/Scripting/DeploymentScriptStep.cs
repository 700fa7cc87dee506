/*
 * Serializable script step for deploying one version. It captures the version's deployment
 * template and its parameter values for a target environment. It also captures the version and its
 * active package, and optionally the target servers. Clone produces a deep copy of the package,
 * version, template and parameter values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.Scripting
{
    [DataContract]
    public class DeploymentScriptStep : ScriptStep
    {
        /// <summary>
        /// Used by Clone to build an empty step before filling its fields.
        /// </summary>
        internal DeploymentScriptStep()
        {   
        }

        /// <summary>
        /// Template and parameter values come from the version's deployment definition, resolved
        /// for the given environment; the active package becomes a PackageInfo snapshot.
        /// </summary>
        public DeploymentScriptStep(IVersion version, IEnvironment targetEnvironment) : 
            base(version.DeploymentDefinition.DeploymentTemplate, version.DeploymentDefinition.GetDeploymentParameterValues(targetEnvironment))
        {
            Version = new VersionInfo(version);
            Package = new PackageInfo(version.ActivePackage);
        }

        /// <summary>
        /// Same as above, and also records the servers the step should run on.
        /// </summary>
        public DeploymentScriptStep(IVersion version, IEnvironment targetEnvironment, IEnumerable<IServer> targetServers) :
            base(version.DeploymentDefinition.DeploymentTemplate, version.DeploymentDefinition.GetDeploymentParameterValues(targetEnvironment), targetServers)
        {
            Version = new VersionInfo(version);
            Package = new PackageInfo(version.ActivePackage);
        }

        [DataMember]
        public VersionInfo Version { get; set; }
        [DataMember]
        public PackageInfo Package { get; set; }

        /// <summary>
        /// Copies each parameter value into a new array, and the package clone copies its content
        /// bytes.
        /// </summary>
        public DeploymentScriptStep Clone()
        {
            return new DeploymentScriptStep
                       {
                           Package = Package.Clone(),
                           ParameterValues = ParameterValues.Select(x => x.Clone()).ToArray(),
                           Version = Version.Clone(),
                           Template = Template.Clone(),
                       };
        }
    }
}
