// Stand-in for Windows sign-in, which these hosts lack: the account name is taken from the request's HTTP Basic
// credentials, with no password check, and set as the request's user; a request with none is answered 401 with a
// Basic challenge. The site's RoleProvider then decides the roles from the Users table.
using System;
using System.Security.Principal;
using System.Text;
using System.Web;

namespace WindowsSignIn
{
    public class BasicSignInModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) =>
            {
                var context = application.Context;
                var header = context.Request.Headers["Authorization"];
                var name = header != null && header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)
                    ? Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())).Split(':')[0]
                    : string.Empty;

                if (name.Length > 0)
                {
                    context.User = new GenericPrincipal(new GenericIdentity(name, "Basic"), new string[0]);
                    return;
                }

                context.Response.StatusCode = 401;
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"RENTELIO\"");
                application.CompleteRequest();
            };
        }

        public void Dispose()
        {
        }
    }
}
