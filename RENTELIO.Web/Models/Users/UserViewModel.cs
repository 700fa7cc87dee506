/*
 * Carries a user's editable fields and a checkbox row for every role between the user edit form
 * and the domain user. Building from a user ticks the roles the user holds, and UpdateModel writes
 * the fields back and applies only the role differences.
 */
using System.Collections.Generic;
using RENTELIO.Domain;
using System.ComponentModel.DataAnnotations;
using RENTELIO.Domain.Users;
using System.Linq;

namespace RENTELIO.Web.Models.Users
{
    public class UserViewModel : BaseNamedViewModel<IUser>
    {
        [Display(Name = "User Name")]
        [Required(ErrorMessage = "You must provide an user name (network alias) for the User")]
        public string UserName { get; set; }

        [Required(ErrorMessage = "You must provide an email address for the User")]
        [EmailAddress(ErrorMessage = "You must provide a valid email address for the User")]
        public string Email { get; set; }
        public bool Enabled { get; set; }

        [Display(Name = "Assigned Roles")]
        public List<UserRoleAssignmentViewModel> AssignedRoles { get; set; }

        /// <summary>
        /// The parameterless constructor still builds the full role list, so a new-user form shows
        /// one unticked checkbox per role.
        /// </summary>
        public UserViewModel()
        {
            CreateAssignedRolesList();
        }

        public UserViewModel(IUser user) : base(user)
        {
            Name = user.Name;
            UserName = user.UserName;
            Enabled = user.Enabled;
            Email = user.Email;
            CreateAssignedRolesList();

            foreach (var assignedRole in AssignedRoles)
            {
                assignedRole.Assigned = user.Is(assignedRole.UserRole);
            }
        }

        /// <summary>
        /// One entry is added per value of the UserRole enum, in declaration order.
        /// </summary>
        private void CreateAssignedRolesList()
        {
            this.AssignedRoles = new List<UserRoleAssignmentViewModel>();

            foreach (var role in System.Enum.GetValues(typeof(UserRole)))
            {
                this.AssignedRoles.Add(new UserRoleAssignmentViewModel() { UserRole = (UserRole)role });
            }
        }

        public override void UpdateModel(IUser user)
        {
            base.UpdateModel(user);

            user.Name = this.Name;
            user.UserName = this.UserName;
            user.Email = this.Email;
            user.Enabled = this.Enabled;

            // ToList takes a snapshot before AssignRole or UnassignRole change the user's roles,
            // so the loops do not read a collection they are modifying.
            var currentUserRoles = user.AssignedRoles.Select(x => x.UserRole).ToList();
            var newUserRoles = this.AssignedRoles.Where(x => x.Assigned).Select(x => x.UserRole);

            // For example, if the user holds Administrator and Architect and only Architect and
            // another role are ticked, the other role is assigned and Administrator is unassigned,
            // while Architect is left alone.
            foreach(var role in newUserRoles.Where(x => !currentUserRoles.Contains(x)))
            {
                user.AssignRole(role);
            }

            foreach (var role in currentUserRoles.Where(x => !newUserRoles.Contains(x)))
            {
                user.UnassignRole(role);
            }
            
        }
    }
}
