/*
 * Serializable snapshot of a package type's Id and Name. Package handling uses it when it reports
 * a missing handler.
 */
using System.Runtime.Serialization;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Execution.Support.Information
{
    [DataContract]
    public class PackageTypeInfo
    {
        internal PackageTypeInfo()
        {
        }

        public PackageTypeInfo(IPackageType packageType)
        {
            Id = packageType.Id;
            Name = packageType.Name;
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Member-wise copy; PackageInfo.Clone calls it to deep-copy its Type.
        /// </summary>
        internal PackageTypeInfo Clone()
        {
            return new PackageTypeInfo
                       {
                           Id = Id,
                           Name = Name
                       };
        }
    }
}
