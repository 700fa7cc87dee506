/*
 * Holds a component's activation and deactivation templates together with the parameter values
 * defined for them. Setting a template clears the values that belong to the old template and
 * creates one empty default value for each parameter of the new one, using the shared logic in
 * Definition. The validity check accepts a parameter only if it belongs to one of the two current
 * templates. The two lookup methods return, for a given environment, the values to use for each
 * template parameter, preferring environment-specific values over defaults.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Exceptions;

namespace RENTELIO.Domain.Infrastructure
{
    public class ActivationDeactivationDefinition : Definition, IActivationDeactivationDefinition
    {
        #region Fields

        private IActivationTemplate activationTemplate;
        private IDeactivationTemplate deactivationTemplate;

        #endregion

        #region Constructor

        /// <summary>
        /// The parameterless constructor is reached through this() from the internal constructor,
        /// which is the only way a component can be attached.
        /// </summary>
        protected ActivationDeactivationDefinition()
        {
        }

        internal ActivationDeactivationDefinition(IComponent component)
            : this()
        {
            // Enforces one definition per component; a component whose definition is already set
            // causes a ParentAlreadyAssignedException.
            if (component.ActivationDeactivationDefinition != null)
            {
                throw new ParentAlreadyAssignedException("Component already has a ActivationDeactivationDefinition");
            }

            Component = component;
        }

        #endregion

        #region Properties

        public virtual IComponent Component { get; private set; }

        public virtual IActivationTemplate ActivationTemplate
        {
            get
            {
                return activationTemplate;
            }
            set
            {
                // Does nothing when the new value equals the current one, including null to null,
                // so reassigning the same template keeps its existing parameter values.
                if (!((activationTemplate == null && value == null) || (activationTemplate != null && activationTemplate.Equals(value))))
                {
                    // Clears the old template's values before switching; the reference to the old
                    // template is still needed to find them.
                    if (activationTemplate != null && !activationTemplate.Equals(value))
                    {
                        CleanParameterValuesFor(activationTemplate);
                    }

                    // The field must be assigned before default values are created, because
                    // AddDefaultParameterValue calls CheckValidParameterForTemplate, which
                    // compares against ActivationTemplate and would throw if it still held the old
                    // template.
                    activationTemplate = value;

                    // Setting the template to null only clears the old values and creates nothing.
                    if (activationTemplate != null)
                    {
                        CreateDefaultParameterValuesFor(activationTemplate);
                    }
                }
            }
        }

        public virtual IDeactivationTemplate DeactivationTemplate
        {
            get
            {
                return deactivationTemplate;
            }
            set
            {
                // Same flow as the activation setter: skip when unchanged, clear the old
                // template's values, assign, then create defaults for the new template.
                if (!((deactivationTemplate == null && value == null) || (deactivationTemplate != null && deactivationTemplate.Equals(value))))
                {
                    if (deactivationTemplate != null && !deactivationTemplate.Equals(value))
                    {
                        CleanParameterValuesFor(deactivationTemplate);
                    }

                    // Assigned before the defaults are created so the template check inside
                    // AddDefaultParameterValue sees the new deactivation template.
                    deactivationTemplate = value;

                    if (deactivationTemplate != null)
                    {
                        CreateDefaultParameterValuesFor(deactivationTemplate);
                    }
                }

            }
        }

        #endregion

        #region Behavior

        /// <summary>
        /// A parameter passes if its template equals either current template; if the parameter's
        /// template is null, calling Equals on it throws.
        /// </summary>
        protected override void CheckValidParameterForTemplate(IParameter parameter)
        {
            var template = parameter.Template;

            if (!template.Equals(this.ActivationTemplate) && !template.Equals(this.DeactivationTemplate))
            {
                throw new InvalidParameterValueDefinitionException("The Parameter belongs to a Template that is not the Activation nor the Deactivation templates of this Definition");
            }
        }

        /// <summary>
        /// With no activation template the result is an empty list, not null.
        /// </summary>
        public virtual IEnumerable<IParameterValue> GetActivationParameterValues(Operations.IEnvironment environment)
        {
            var result = new List<IParameterValue>();

            if (ActivationTemplate == null)
            {
                return result;
            }

            IParameterValue parameterValue;
            foreach (var parameter in ActivationTemplate.Parameters)
            {
                // The environment value takes priority. For example, with parameters A and B, an
                // environment value for A and defaults for both, the result is [environment A,
                // default B].
                parameterValue = GetEnvironmentParameterValue(parameter, environment);

                if (parameterValue == null)
                {
                    parameterValue = GetDefaultParameterValue(parameter);
                }

                // A parameter with neither kind of value is left out of the result rather than
                // added as null.
                if (parameterValue != null)
                {
                    result.Add(parameterValue);
                }
            }
            return result;
        }

        /// <summary>
        /// Mirrors GetActivationParameterValues for the deactivation template, returning an empty
        /// list when that template is unset.
        /// </summary>
        public virtual IEnumerable<IParameterValue> GetDeactivationParameterValues(Operations.IEnvironment environment)
        {
            var result = new List<IParameterValue>();

            if (DeactivationTemplate == null)
            {
                return result;
            }

            IParameterValue parameterValue;
            foreach (var parameter in DeactivationTemplate.Parameters)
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
