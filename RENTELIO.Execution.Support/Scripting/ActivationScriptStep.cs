/*
 * Serializable activation step for one component. The constructors take the component's activation
 * template and its activation parameter values for the target environment and pass them to
 * ScriptStep, then store a ComponentInfo snapshot.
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
    public class ActivationScriptStep : ScriptStep
    {
        #region Constructors

        /// <summary>
        /// Used by Clone to start from an empty step.
        /// </summary>
        internal ActivationScriptStep()
        {
        }

        public ActivationScriptStep(IComponent component, IEnvironment targetEnvironment)
            : base(component.ActivationDeactivationDefinition.ActivationTemplate, component.ActivationDeactivationDefinition.GetActivationParameterValues(targetEnvironment))
        {
            Component = new ComponentInfo(component);
        }

        /// <summary>
        /// Same as the constructor above, but it also passes the target servers on to ScriptStep.
        /// </summary>
        public ActivationScriptStep(IComponent component, IEnvironment targetEnvironment, IEnumerable<IServer> targetServers)
            : base(component.ActivationDeactivationDefinition.ActivationTemplate, component.ActivationDeactivationDefinition.GetActivationParameterValues(targetEnvironment), targetServers)
        {
            Component = new ComponentInfo(component);
        }

        #endregion

        #region Properties

        [DataMember]
        public ComponentInfo Component { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// Template and each parameter value are copied through their own Clone methods, with the
        /// values placed in a new array. Edits to the copy's values therefore leave the original
        /// unchanged.
        /// </summary>
        public ActivationScriptStep Clone()
        {
            return new ActivationScriptStep
                       {
                           Template = Template.Clone(),
                           Component = Component.Clone(),
                           ParameterValues = ParameterValues.Select(x => x.Clone()).ToArray()
                       };
        }

        #endregion
    }
}
