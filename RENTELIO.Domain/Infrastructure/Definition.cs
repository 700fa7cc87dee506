/*
 * Base for definitions that attach parameter values to templates. All default and per-environment
 * values are kept in one list and read through filtered snapshots. Subclasses supply
 * CheckValidParameterForTemplate, which every add and lookup-based remove calls first. Each
 * parameter can have at most one default value and at most one value per environment. Subclasses
 * call CleanParameterValuesFor and CreateDefaultParameterValuesFor when their template changes.
 */
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Exceptions;
using RENTELIO.Domain.Operations;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Infrastructure
{
    public abstract class Definition : Model<Definition>, IDefinition 
    {
        #region Fields

        /// <summary>
        /// Single store for both default and environment values; the kinds are told apart only by
        /// the interface each value implements.
        /// </summary>
        private IList<IParameterValue> parameterValues = new List<IParameterValue>();

        #endregion

        #region Constructors

        protected Definition()
        {
        }
        #endregion

        #region Properties

        public virtual int Id { get; private set; }

        public virtual IEnumerable<IParameterValue> ParameterValues
        {
            get { return parameterValues; }
        }

        /// <summary>
        /// OfType plus ToArray yields a copy, so values added after a read do not appear in that
        /// result.
        /// </summary>
        public virtual IEnumerable<IDefaultParameterValue> DefaultParameterValues
        {
            get { return parameterValues.OfType<IDefaultParameterValue>().ToArray(); }
        }

        public virtual IEnumerable<IEnvironmentParameterValue> EnvironmentParameterValues
        {
            get { return parameterValues.OfType<IEnvironmentParameterValue>().ToArray(); }
        }

        #endregion

        #region Behavior

        protected abstract void CheckValidParameterForTemplate(IParameter parameter);

        public virtual IDefaultParameterValue GetDefaultParameterValue(IParameter parameter)
        {
            return DefaultParameterValues.FirstOrDefault(x => x.Parameter.Equals(parameter));
        }

        public virtual IEnvironmentParameterValue GetEnvironmentParameterValue(IParameter parameter, IEnvironment environment)
        {
            return EnvironmentParameterValues.FirstOrDefault(x => x.Parameter.Equals(parameter) && x.Environment.Equals(environment));
        }

        /// <summary>
        /// Throws DuplicateParameterValueDefinitionException if the parameter already has a
        /// default, so there is never more than one default per parameter.
        /// </summary>
        protected virtual IDefaultParameterValue AddDefaultParameterValue(IParameter parameter)
        {
            
            CheckValidParameterForTemplate(parameter);

            if (GetDefaultParameterValue(parameter) != null)
            {
                throw new DuplicateParameterValueDefinitionException(parameter);
            }

            var parameterValue = new DefaultParameterValue(this, parameter);

            parameterValues.Add(parameterValue);

            return parameterValue;
        }

        /// <summary>
        /// The template check runs before the lookup, so removing a value for a parameter of an
        /// unrelated template throws even though nothing would be removed; a missing default is
        /// otherwise a no-op.
        /// </summary>
        protected virtual void RemoveDefaultParameterValue(IParameter parameter)
        {
            CheckValidParameterForTemplate(parameter);

            var parameterValue = GetDefaultParameterValue(parameter);
            if (parameterValue != null)
            {
                RemoveDefaultParameterValue(parameterValue);
            }
        }

        private void RemoveDefaultParameterValue(IDefaultParameterValue parameterValue)
        {
            parameterValues.Remove(parameterValue);
        }

        /// <summary>
        /// The duplicate key is the pair of parameter and environment: one parameter can have
        /// values for several environments, but only one for each.
        /// </summary>
        public virtual IEnvironmentParameterValue AddEnvironmentParameterValue(IParameter parameter, IEnvironment environment)
        {
            CheckValidParameterForTemplate(parameter);

            if (GetEnvironmentParameterValue(parameter, environment) != null)
            {
                throw new DuplicateParameterValueDefinitionException(parameter, environment);
            }

            var parameterValue = new EnvironmentParameterValue(this, parameter, environment);

            this.parameterValues.Add(parameterValue);

            return parameterValue;
        }

        public virtual void RemoveEnvironmentParameterValue(IParameter parameter, IEnvironment environment)
        {
            CheckValidParameterForTemplate(parameter);

            var parameterValue = GetEnvironmentParameterValue(parameter, environment);

            if (parameterValue != null)
            {
                RemoveEnvironmentParameterValue(parameterValue);
            }
        }

        /// <summary>
        /// This overload skips the template check and removes the given instance directly; if it is
        /// absent, nothing happens.
        /// </summary>
        public virtual void RemoveEnvironmentParameterValue(IEnvironmentParameterValue parameterValue)
        {
            parameterValues.Remove(parameterValue);
        }

        protected virtual void CleanParameterValuesFor(ITemplate template)
        {
            // Materialized with ToArray first because removing items from parameterValues while
            // enumerating a lazy Where over it would make the enumeration fail; this removes both
            // default and environment values of the template.
            var paramsToRemove = parameterValues
                .Where(x => x.Parameter.Template.Equals(template))
                .ToArray();

            foreach (var paramValue in paramsToRemove)
            {
                parameterValues.Remove(paramValue);
            }
        }

        /// <summary>
        /// Each new default goes through AddDefaultParameterValue, so a parameter that already has
        /// a default throws partway through, leaving the earlier parameters' defaults in place.
        /// </summary>
        protected virtual void CreateDefaultParameterValuesFor(ITemplate template)
        {
            foreach (var parameter in template.Parameters)
            {
                AddDefaultParameterValue(parameter);
            }
        }

        #endregion
    }
}
