/*
 * Pairs an environment with a version as a persisted record. Both references are set by the
 * internal constructor and can't be changed from outside, because their setters are private.
 */
using System;

using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Audit
{
	public class ActiveVersion : NailsFramework.Persistence.Model<ActiveVersion>, IActiveVersion
	{
		public virtual int Id { get; private set; }
		
		public virtual IVersion Version { get; private set; }
		public virtual IEnvironment Environment { get; private set; }
		
		#region Constructors
		
		/// <summary>
		/// Leaves Environment and Version null.
		/// </summary>
		protected ActiveVersion()
        {
        }
		
		internal ActiveVersion(IEnvironment environment, IVersion version)
			: this()
		{
			this.Environment = environment;
			this.Version = version;
		}
		
		#endregion
	}
}
