/*
 * Models a user holding a list of role assignments, to which AssignRole adds at most one per
 * UserRole. Assigning or removing a role is refused with InvalidActionForDisabledObjectException
 * while the user is disabled. Both operations do nothing when the role is already present or
 * already absent, and Is reports whether a role is assigned.
 */
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Exceptions;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Users
{
	public class User : Model<User>, IUser
	{
		private IList<IUserRoleAssignment> assignedRoles = new List<IUserRoleAssignment>();

        public virtual int Id { get; private set; }

		public virtual string Name { get; set; }

		public virtual string UserName { get; set; }
		
		public virtual string Email { get; set; }

		public virtual bool Enabled { get; set; }

		public virtual IEnumerable<IUserRoleAssignment> AssignedRoles
		{
			get { return this.assignedRoles; }
		}

		protected User()
		{
		}

		/// <summary>
		/// New users start enabled, while the protected constructor leaves Enabled false.
		/// </summary>
		public User(string name, string userName, string email) : this()
		{
			this.Name = name;
			this.UserName = userName;
			this.Email = email;
			this.Enabled = true;
		}

        public virtual void AssignRole(UserRole userRole) 
        {
			if (this.Enabled == false)
				throw new InvalidActionForDisabledObjectException("assign a role", typeof(User));

            var existingAssignment = (from x in this.AssignedRoles 
                                      where x.UserRole.Equals(userRole) 
                                      select x).FirstOrDefault();
                
			// Assigning a role the user already holds does nothing, so repeated calls are
			// harmless.
			if (existingAssignment == null)
                this.assignedRoles.Add(new UserRoleAssignment(this, userRole));
        }

        public virtual void UnassignRole(UserRole userRole)
        {
			if (this.Enabled == false)
				throw new InvalidActionForDisabledObjectException("unassign a role", typeof(User));
				
            var existingAssignment = (from x in this.AssignedRoles 
                                      where x.UserRole.Equals(userRole) 
                                      select x).FirstOrDefault();
                
            if (existingAssignment != null)
                this.assignedRoles.Remove(existingAssignment);            
        }

        /// <summary>
        /// Matches roles with UserRole.Equals and, unlike assigning or unassigning, still answers
        /// for disabled users.
        /// </summary>
        public virtual bool Is(UserRole userRole) 
        {
            return (from x in AssignedRoles 
                    where x.UserRole.Equals(userRole)
                    select x).Count() > 0;
        }
    }
}
