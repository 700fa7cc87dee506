/*
 * Serializable snapshot of a version: its id, its name and a ComponentInfo built from the
 * version's component.
 */
using System.Runtime.Serialization;
using RENTELIO.Domain.Development;

namespace RENTELIO.Execution.Support.Information
{
    [DataContract]
    public class VersionInfo
    {
        #region Constructors

        protected VersionInfo()
        {
        }

        public VersionInfo(IVersion version)
        {
            Id = version.Id;
            Component = new ComponentInfo(version.Component);
            Name = version.Name;
        }

        #endregion

        #region Properties

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public ComponentInfo Component { get; set; }

        [DataMember]
        public string Name { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// The component is copied through ComponentInfo's own Clone rather than by sharing the
        /// reference, so Component must be set.
        /// </summary>
        internal VersionInfo Clone()
        {
            return new VersionInfo
                       {
                           Id = Id,
                           Name = Name,
                           Component = Component.Clone()
                       };
        }

        #endregion
    }
}
