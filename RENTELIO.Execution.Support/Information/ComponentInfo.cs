/*
 * Serializable snapshot of a component's Id and Name, detached from the domain object so it can
 * travel over data contracts.
 */
using System.Runtime.Serialization;
using RENTELIO.Domain.Development;

namespace RENTELIO.Execution.Support.Information
{
    [DataContract]
    public class ComponentInfo
    {
        /// <summary>
        /// Used by Clone to build an empty instance before setting its fields.
        /// </summary>
        protected ComponentInfo()
        {
        }

        public ComponentInfo(IComponent component)
        {
            Id = component.Id;
            Name = component.Name;
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Returns a new instance with the same Id and Name, so changes to the copy leave the
        /// original untouched.
        /// </summary>
        internal ComponentInfo Clone()
        {
            return new ComponentInfo
                       {
                           Id = Id,
                           Name = Name
                       };
        }
    }
}
