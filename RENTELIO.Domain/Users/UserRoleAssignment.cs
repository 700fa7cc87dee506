/*
 * Links a user to a user role as a persisted record. Both are set by the internal constructor and
 * can't be changed from outside, because their setters are private.
 */
namespace RENTELIO.Domain.Users
{
	public class UserRoleAssignment : NailsFramework.Persistence.Model<UserRoleAssignment>, IUserRoleAssignment
	{
		public virtual int Id { get; private set; }
		
		public virtual IUser User { get; private set; }
		public virtual UserRole UserRole { get; private set; }
        
        #region Constructors
        
        protected UserRoleAssignment()
        {
        }
        
        internal UserRoleAssignment(IUser user, UserRole userRole)
			: this()
		{
        	this.User = user;
        	this.UserRole = userRole;
		}
        
        #endregion
    }
}
