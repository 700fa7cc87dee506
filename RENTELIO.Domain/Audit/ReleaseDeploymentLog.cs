/*
 * Tracks one deployment of a release to an environment: who ran it, when it started and ended, how
 * it ended, and a running text of details. The public constructor builds one version log for each
 * version the release holds at that moment. Status goes from Unknown to Started through Start,
 * then to Succeeded or Failed through End. AppendDetails is accepted only while the status is
 * Started. Calling any of these out of order throws InvalidActionException.
 */
using System;
using System.Collections.Generic;

using RENTELIO.Domain.Users;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Exceptions;
using RENTELIO.Support;

namespace RENTELIO.Domain.Audit
{
	public class ReleaseDeploymentLog : NailsFramework.Persistence.Model<ReleaseDeploymentLog>, IReleaseDeploymentLog
	{
		public virtual int Id { get; private set; }
		
		public virtual DateTime? StartTimestamp { get; private set; }
		public virtual DateTime? EndTimestamp { get; private set; }
		
		public virtual IUser Responsible { get; private set; }
		
		public virtual Guid DeploymentUniqueIdentifier { get; private set; }
		
		public virtual string Details { get; private set; }
		
		public virtual DeploymentStatus Status { get; private set; }
		
		public virtual IRelease Release { get; private set; }
		
		public virtual IEnvironment Environment { get; private set; }

		public virtual IEnumerable<IVersionDeploymentLog> Versions {
			get { return versions; }
		}
        /// <summary>
        /// Filled only by the constructor and exposed read-only through Versions.
        /// </summary>
        IList<IVersionDeploymentLog> versions = new List<IVersionDeploymentLog>();
        
        #region Constructors

        protected ReleaseDeploymentLog()
        {
        	// Each instance gets a fresh Guid, and Details starts empty. The public constructor
        	// chains here, so both always apply.
        	this.DeploymentUniqueIdentifier = Guid.NewGuid();
        	this.Details = string.Empty;
        }
        
        public ReleaseDeploymentLog(IRelease release, IEnvironment environment, IUser responsible)
        	: this()
        {
        	this.Status = DeploymentStatus.Unknown;
        	// The timestamps stay null until Start and End set them from ApplicationDateTime.Now.
        	this.StartTimestamp = this.EndTimestamp = null;
        	
        	this.Release = release;
        	this.Environment = environment;
        	this.Responsible = responsible;
        	
        	// This takes a snapshot of the release's versions. A version added to the release
        	// later gets no log entry here.
        	foreach (var version in this.Release.Versions)
        		versions.Add(new VersionDeploymentLog(this, version));
        }
        #endregion
        
        #region Methods
        
        public virtual void Start()
        {
        	if (Status != DeploymentStatus.Unknown)
				throw new InvalidActionException(string.Format("mark the deployment start when it's in {0} status", Status));
        	
        	Status = DeploymentStatus.Started;
        	StartTimestamp = ApplicationDateTime.Now;
        }
        
        public virtual void End(bool successful)
        {
        	if (Status != DeploymentStatus.Started)
				throw new InvalidActionException(string.Format("mark the deployment end when it's in {0} status", Status));
        	
        	// A second call to End throws, because the status is no longer Started.
        	Status = (successful ? DeploymentStatus.Succeeded : DeploymentStatus.Failed);
        	EndTimestamp = ApplicationDateTime.Now;
        }
        
        public virtual void AppendDetails(string detailsMessage)
        {
        	if (Status != DeploymentStatus.Started)
				throw new InvalidActionException(string.Format("append message when it's in {0} status", Status));
        	
        	// Each message ends with the platform newline, so Details grows by one line per call.
        	Details += detailsMessage + System.Environment.NewLine;
        }

        #endregion
        
	}
}
