/*
 * Captures what was deployed for one version in one release deployment: the version's activation,
 * deactivation and deployment templates and the parameter values resolved for that deployment's
 * environment. The internal constructor does all the capturing at once, reading through the
 * version's component and deployment definition. Only the ReleaseDeploymentLog setter is public,
 * so the captured data changes only through the parameters list inside this class. Typed views
 * split the single parameter list back out by kind.
 */
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Audit
{
    public class VersionDeploymentLog : Model<VersionDeploymentLog>, IVersionDeploymentLog
    {
        #region Fields

        /// <summary>
        /// Holds every parameter log of all three kinds in the order the constructor adds them:
        /// activation first, then deactivation, then deployment.
        /// </summary>
        private IList<IParameterDeploymentLog> parameters = new List<IParameterDeploymentLog>();

        #endregion

        #region Constructors

        protected VersionDeploymentLog()
        {
        }

        /// <summary>
        /// Requires the version's component to have an ActivationDeactivationDefinition and the
        /// version to have a DeploymentDefinition with a DeploymentTemplate set, since all three
        /// are read without null checks.
        /// </summary>
        internal VersionDeploymentLog(IReleaseDeploymentLog deploymentLog, IVersion version)
            : this()
        {
            // ReleaseDeploymentLog must be assigned before the loops below, because they read its
            // Environment to resolve the parameter values.
            ReleaseDeploymentLog = deploymentLog;
            Version = version;
            ActivationTemplate = Version.Component.ActivationDeactivationDefinition.ActivationTemplate;
            DeactivationTemplate = Version.Component.ActivationDeactivationDefinition.DeactivationTemplate;
            DeploymentTemplate = Version.DeploymentDefinition.DeploymentTemplate;

            // For each parameter, the definition returns the environment-specific value if one
            // exists, otherwise the default; parameters with neither are skipped, so the log may
            // have fewer entries than the templates have parameters.
            foreach (var parameterValue in Version.Component.ActivationDeactivationDefinition.GetActivationParameterValues(ReleaseDeploymentLog.Environment))
            {
                parameters.Add(new ActivationParameterDeploymentLog(this, parameterValue));
            }
            foreach (var parameterValue in Version.Component.ActivationDeactivationDefinition.GetDeactivationParameterValues(ReleaseDeploymentLog.Environment))
            {
                parameters.Add(new DeactivationParameterDeploymentLog(this, parameterValue));
            }
            foreach (var parameterValue in Version.DeploymentDefinition.GetDeploymentParameterValues(ReleaseDeploymentLog.Environment))
            {
                parameters.Add(new DeploymentParameterDeploymentLog(this, parameterValue));
            }
        }

        #endregion

        #region Properties

        public virtual int Id { get; private set; }

        public virtual IReleaseDeploymentLog ReleaseDeploymentLog { get; set; }

        public virtual IVersion Version { get; private set; }

        public virtual IActivationTemplate ActivationTemplate { get; private set; }

        public virtual IDeactivationTemplate DeactivationTemplate { get; private set; }

        public virtual IDeploymentTemplate DeploymentTemplate { get; private set; }

        /// <summary>
        /// Exposes the live list, typed as IEnumerable, so callers cannot add to it through this
        /// property.
        /// </summary>
        public virtual IEnumerable<IParameterDeploymentLog> Parameters
        {
            get { return parameters; }
        }
        #endregion

        #region Behavior

        /// <summary>
        /// Filters by interface and copies to an array, so each read gives a separate snapshot
        /// rather than a view of the list.
        /// </summary>
        public virtual IEnumerable<IDeploymentParameterDeploymentLog> DeploymentParameters
        {
            get { return parameters.OfType<IDeploymentParameterDeploymentLog>().ToArray(); }
        }

        public virtual IEnumerable<IActivationParameterDeploymentLog> ActivationParameters
        {
            get { return parameters.OfType<IActivationParameterDeploymentLog>().ToArray(); }
        }

        public virtual IEnumerable<IDeactivationParameterDeploymentLog> DeactivationParameters
        {
            get { return parameters.OfType<IDeactivationParameterDeploymentLog>().ToArray(); }
        }
        #endregion

    }
}
