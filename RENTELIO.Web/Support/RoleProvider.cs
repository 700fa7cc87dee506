/*
 * ASP.NET role provider that takes its roles from the UserRole enumeration and each user's role
 * assignments from the user bag. Role names are the enum member names, so role checks compare
 * strings against those names. The user bag is fetched from the Nails object factory when the
 * provider is constructed.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using NailsFramework.Persistence;
using NailsFramework;
using RENTELIO.Domain.Users;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Development;
using System.Configuration.Provider;

namespace RENTELIO.Web.Support
{
    public sealed class RoleProvider : System.Web.Security.RoleProvider
    {
        /// <summary>
        /// Computed once per app domain. GetAllRoles returns this array and RoleExists searches it,
        /// matching names case-sensitively.
        /// </summary>
        private static readonly String[] roleNames = Enum.GetNames(typeof(UserRole));

        private static UserRole GetUserRole(string roleName)
        {
            // Membership is checked first, so an unknown name gives a ProviderException instead of
            // Enum.Parse's ArgumentException; a listed name always parses.
            if (!roleNames.Contains(roleName))
                throw new ProviderException(string.Format("The Role {0} does not exist", roleName));
            return (UserRole)Enum.Parse(typeof(UserRole), roleName);
        }

        private IBag<User> Users { get; set; }

        public RoleProvider()
        {
            Users = Nails.ObjectFactory.GetObject<IBag<User>>();
        }

        private User GetUser(String username)
        {
            // SingleOrDefault throws if two users share the user name, and returns null if none
            // matches, which becomes a ProviderException below.
            var user = Users.SingleOrDefault(x => x.UserName == username);
            if (user == null)
                throw new ProviderException(String.Format("Unable to find user {0}", username));
            return user;
        }

        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            throw new NotImplementedException();
        }

        public override string ApplicationName
        {
            get
            {
                return "RENTELIO";
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override void CreateRole(string roleName)
        {
            throw new NotImplementedException();
        }

        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
        {
            throw new NotImplementedException();
        }

        public override string[] FindUsersInRole(string roleName, string usernameToMatch)
        {
            throw new NotImplementedException();
        }

        public override string[] GetAllRoles()
        {
            // The shared static array itself is returned, not a copy.
            return roleNames;
        }

        public override string[] GetRolesForUser(string username)
        {
            var user = GetUser(username);
            // Each assigned role is reported by its enum name, so these strings match those from
            // GetAllRoles.
            return user.AssignedRoles.Select(x => x.UserRole.ToString()).ToArray();
        }

        public override string[] GetUsersInRole(string roleName)
        {
            throw new NotImplementedException();
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            var user = GetUser(username);
            var userRole = GetUserRole(roleName);
            // An unknown user or role name raises a ProviderException rather than returning false.
            return user.Is(userRole);
        }

        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            throw new NotImplementedException();
        }

        public override bool RoleExists(string roleName)
        {
            return roleNames.Contains(roleName);
        }
    }
}
