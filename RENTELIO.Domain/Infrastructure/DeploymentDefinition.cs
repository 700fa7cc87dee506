/*
 * Holds a version's single deployment template and the parameter values defined for it, following
 * the same pattern as the activation/deactivation definition. Changing the template clears the old
 * template's values and creates default values for the new one. Only parameters of the current
 * deployment template are accepted, and lookups resolve one value per parameter for an
 * environment, with environment values taking priority over defaults.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Exceptions;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Infrastructure
{
    public class DeploymentDefinition : Definition, IDeploymentDefinition 
    {

        #region Fields

        private IDeploymentTemplate deploymentTemplate;

        #endregion

        #region Constructor

        protected DeploymentDefinition()
        {
        }

        /// <summary>
        /// Enforces one definition per version: a version whose DeploymentDefinition is already set
        /// causes a ParentAlreadyAssignedException.
        /// </summary>
        internal DeploymentDefinition(IVersion version)
            : this()
        {
            if (version.DeploymentDefinition != null)
            {
                throw new ParentAlreadyAssignedException("Version already has a DeploymentDefinition");
            }

            Version = version;
        }

        #endregion

        #region Properties

        public virtual IVersion Version { get; private set; }

        public virtual IDeploymentTemplate DeploymentTemplate
        {
            get
            {
                return deploymentTemplate;
            }
            set
            {
                // Skipped entirely when the value is unchanged, including null to null, so
                // existing values survive reassigning the same template.
                if (!((deploymentTemplate == null && value == null) || (deploymentTemplate != null && deploymentTemplate.Equals(value))))
                {
                    if (deploymentTemplate != null && !deploymentTemplate.Equals(value))
                    {
                        CleanParameterValuesFor(deploymentTemplate);
                    }

                    // Assigned before defaults are created, because AddDefaultParameterValue runs
                    // CheckValidParameterForTemplate, which only accepts parameters of the current
                    // DeploymentTemplate.
                    deploymentTemplate = value;

                    if (deploymentTemplate != null)
                    {
                        CreateDefaultParameterValuesFor(deploymentTemplate);
                    }
                }

            }
        }

        #endregion

        #region Behavior

        protected override void CheckValidParameterForTemplate(IParameter parameter)
        {
            var template = parameter.Template;

            // With no deployment template set, every parameter fails this check because its
            // template never equals null.
            if (!template.Equals(DeploymentTemplate))
            {
                throw new InvalidParameterValueDefinitionException("The Parameter belongs to a Template that is not the Deployment Template of this Definition");
            }

        }

        /// <summary>
        /// DeploymentTemplate must be set before calling, because its Parameters are read without a
        /// null check; otherwise the result follows the environment-first, then-default rule, and
        /// parameters with neither value are left out.
        /// </summary>
        public virtual IEnumerable<IParameterValue> GetDeploymentParameterValues(Operations.IEnvironment environment)
        {
            var result = new List<IParameterValue>();

            IParameterValue parameterValue;
            foreach (var parameter in DeploymentTemplate.Parameters)
            {
                parameterValue = GetEnvironmentParameterValue(parameter, environment);

                if (parameterValue == null)
                {
                    parameterValue = GetDefaultParameterValue(parameter);
                }

                if (parameterValue != null)
                {
                    result.Add(parameterValue);
                }
            }
            return result;
        }

        #endregion
    }
}
