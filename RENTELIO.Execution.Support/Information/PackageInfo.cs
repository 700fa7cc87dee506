/*
 * Serializable snapshot of a deployment package: its Id, comment, raw content bytes and package
 * type. Clone makes an independent deep copy.
 */
using System.Runtime.Serialization;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Execution.Support.Information
{
    [DataContract]
    public class PackageInfo
    {
        internal PackageInfo()
        {
        }

        public PackageInfo(IPackage package)
        {
            Id = package.Id;
            // The type is converted to its own snapshot, so no domain object is held.
            Type = new PackageTypeInfo(package.Type);
            Comment = package.Comment;
            Content = package.Content;
        }

        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public PackageTypeInfo Type { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public byte[] Content { get; set; }

        /// <summary>
        /// Content and Type must be non-null here, because both are cloned; the byte array is
        /// copied, so edits to one copy's bytes don't show in the other.
        /// </summary>
        internal PackageInfo Clone()
        {
            return new PackageInfo
            {
                Id = Id,
                Comment = Comment,
                Content = (byte[])Content.Clone(),
                Type = Type.Clone()
            };
        }
    }
}
