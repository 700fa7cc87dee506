/*
 * Describes a kind of package and creates packages of that kind, keeping each one in its own list.
 * New types start enabled.
 */
using System.Collections.Generic;

using RENTELIO.Support.Exceptions;

using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Infrastructure
{
	public class PackageType : NailsFramework.Persistence.Model<PackageType>, IPackageType
	{
		public virtual int Id { get; private set; }
		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		public virtual bool Enabled { get; set; }
		
		public virtual IEnumerable<IPackage> Packages {
			get { return packages; }
		}
        IList<IPackage> packages = new List<IPackage>();
		
		#region Constructors

		protected PackageType()
        {
        	this.Enabled = true;
        }
        
        public PackageType(string name, string description)
        	: this()
        {
        	this.Name = name;
        	this.Description = description;
        }
		#endregion
		
		#region Methods
		
		/// <summary>
		/// The package is added to this type's list each time this is called, with no duplicate
		/// check.
		/// </summary>
		public virtual IPackage CreatePackage(IVersion version, byte[] content, string comment, bool active = false)
		{
			var package = new Package(this, version, content, comment);
			packages.Add(package);
			// Marking the package active needs it to be in the version's package list already,
			// because SetActivePackage throws otherwise.
			if (active)
				version.SetActivePackage(package);
			
			return package;
		}
		#endregion
	}
}
