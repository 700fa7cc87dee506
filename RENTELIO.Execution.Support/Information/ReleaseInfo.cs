/*
 * Serializable snapshot of a release's Id and Name, taken once at construction so location scripts
 * carry plain values instead of the domain IRelease.
 */
using System.Runtime.Serialization;
using RENTELIO.Domain.Development;

namespace RENTELIO.Execution.Support.Information
{
    [DataContract]
    public class ReleaseInfo
    {
        #region Constructors

        public ReleaseInfo(IRelease release)
        {
            Id = release.Id;
            Name = release.Name;
        }
        
        #endregion

        #region Properties

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        #endregion
    }
}
