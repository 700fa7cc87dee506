/*
 * Groups component versions into a release and guards changes by release status. A new release
 * starts as Planned. SetActive and SetObsolete are refused once the release is Released, and
 * SetReleased is refused from Obsolete or Planned. AddVersion and RemoveVersion keep both sides
 * linked: they call the version's SetRelease or ResetRelease before changing the local list, so a
 * failure on the version side leaves the list unchanged. Equality is delegated to
 * EntityEqualityHelper, and the hash comes from Id.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using RENTELIO.Domain.Users;
using RENTELIO.Domain.Exceptions;

namespace RENTELIO.Domain.Development
{
	public class Release : NailsFramework.Persistence.Model<Release>, IRelease
	{
		public virtual int Id { get; private set; }
		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		public virtual ReleaseStatus Status { get; private set; }
		public virtual IUser Responsible { get; set; }
		
		public virtual IEnumerable<IVersion> Versions {
			get { return versions; }
		}
        IList<IVersion> versions = new List<IVersion>();

        #region Constructors
        
        /// <summary>
        /// The status starts as Planned, and the public constructor chains here.
        /// </summary>
        protected Release()
        {
        	Status = ReleaseStatus.Planned;
        }
        
        public Release(string name, string description, IUser responsible)
        	: this()
        {
        	this.Name = name;
        	this.Description = description;
        	this.Responsible = responsible;
        }
        
        #endregion
        
        #region Methods
        
        public override bool Equals(object obj)
		{
			return EntityEqualityHelper.Equals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
		
        /// <summary>
        /// Allowed from any status except Released, including going back from Obsolete.
        /// </summary>
        public virtual void SetActive()
        {
        	if (Status == ReleaseStatus.Released)
				throw new InvalidActionForReleaseStatusException("set Release as Active", ReleaseStatus.Released);
			
        	Status = ReleaseStatus.Active;
        }
        
        public virtual void SetObsolete()
        {
        	if (Status == ReleaseStatus.Released)
				throw new InvalidActionForReleaseStatusException("set Release as Obsolete", ReleaseStatus.Released);
        	
        	Status = ReleaseStatus.Obsolete;
        }
        
        /// <summary>
        /// The two checks leave Active, or Released again, as the states that may proceed.
        /// </summary>
        public virtual void SetReleased()
        {
        	if (Status == ReleaseStatus.Obsolete)
				throw new InvalidActionForReleaseStatusException("set Release as Released", ReleaseStatus.Obsolete);
    		
        	if (Status == ReleaseStatus.Planned)
				throw new InvalidActionForReleaseStatusException("set Release as Released", ReleaseStatus.Planned);
        	
        	Status = ReleaseStatus.Released;
        }

        /// <summary>
        /// Adding is refused for Released and Obsolete releases.
        /// </summary>
        public virtual void AddVersion(IVersion version)
        {
        	if (Status == ReleaseStatus.Released)
				throw new InvalidActionForReleaseStatusException("add Version", ReleaseStatus.Released);
        	
        	if (Status == ReleaseStatus.Obsolete)
				throw new InvalidActionForReleaseStatusException("add Version", ReleaseStatus.Obsolete);
        	
        	// A version already in the list is ignored. A version tied to another release makes
        	// SetRelease throw ParentAlreadyAssignedException before anything is added.
        	if (!versions.Contains(version)) {
	        	version.SetRelease(this);
	        	versions.Add(version);
        	}
        }

        /// <summary>
        /// Unlike AddVersion, this is still allowed on an Obsolete release.
        /// </summary>
        public virtual void RemoveVersion(IVersion version)
        {
        	if (Status == ReleaseStatus.Released)
				throw new InvalidActionForReleaseStatusException("remove Version", ReleaseStatus.Released);
        	
        	// Acts only when the version points back to this release; otherwise the call does
        	// nothing.
        	if (Equals(version.Release)) {
        		version.ResetRelease();
        		versions.Remove(version);
        	}
        }
        #endregion
	}
}
