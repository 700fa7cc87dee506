/*
 * Serializable deactivation step for one component. It is built from the component's deactivation
 * template and its deactivation parameter values for the target environment, plus a ComponentInfo
 * snapshot.
 */
using System.Linq;
using System.Runtime.Serialization;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.Scripting
{
    [DataContract]
    public class DeactivationScriptStep : ScriptStep
    {
        #region Constructors

        internal DeactivationScriptStep()
        {
        }

        public DeactivationScriptStep(IComponent component, IEnvironment targetEnvironment)
            : base(component.ActivationDeactivationDefinition.DeactivationTemplate, component.ActivationDeactivationDefinition.GetDeactivationParameterValues(targetEnvironment))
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
        /// Builds a copy through the internal constructor, cloning the component, the template and
        /// every parameter value into a new array.
        /// </summary>
        public DeactivationScriptStep Clone()
        {
            return new DeactivationScriptStep
            {
                Component = Component.Clone(),
                Template = Template.Clone(),
                ParameterValues = ParameterValues.Select(x => x.Clone()).ToArray()
            };
        }

        #endregion
    }
}
