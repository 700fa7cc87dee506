/*
 * Restricts controllers or actions to users who hold any of the given roles.
 */
using System.Linq;
using System.Web.Mvc;

using RENTELIO.Domain.Users;

namespace RENTELIO.Web.Support
{
    public class RENTELIOAuthorizeAttribute : AuthorizeAttribute
    {
        public UserRole[] UserRoles { get; private set; }
        
        public RENTELIOAuthorizeAttribute(params UserRole[] userRoles)
        {
            // For example, Administrator and Architect become "Administrator, Architect", which
            // the base attribute splits on commas and trims.
            this.Roles = string.Join(", ", userRoles.Select(x => x.ToString()).ToArray());
            this.UserRoles = userRoles;
        }

        protected override bool AuthorizeCore(System.Web.HttpContextBase httpContext)
        {
            return base.AuthorizeCore(httpContext);
        }
    }
}
