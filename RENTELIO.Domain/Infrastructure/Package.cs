/*
 * Holds one package's type, version, content and comment, each set once at construction.
 */
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Infrastructure
{
	public class Package : Model<Package>, IPackage
	{
		public virtual int Id { get; private set; }

        public virtual IPackageType Type { get; private set; }

        public virtual Development.IVersion Version { get; private set; }

        public virtual byte[] Content { get; private set; }

		public virtual string Comment { get; private set; }

        protected Package()
        {
        }

        internal Package(IPackageType type, Development.IVersion version, byte[] content, string comment) : this()
        {
			this.Type = type;
            this.Version = version;
            this.Content = content;
			this.Comment = comment;
			// Registers the new package with its version, so Version must already be assigned when
			// this line runs.
			this.Version.AddPackage(this);
        }
    }
}
