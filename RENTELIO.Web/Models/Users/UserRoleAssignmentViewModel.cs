/*
 * Pairs one user role with a checkbox flag saying whether it is assigned.
 */
using RENTELIO.Domain.Users;

namespace RENTELIO.Web.Models.Users
{
    public class UserRoleAssignmentViewModel
    {
        public bool Assigned { get; set; }
        public UserRole UserRole { get; set; }
    }
}
