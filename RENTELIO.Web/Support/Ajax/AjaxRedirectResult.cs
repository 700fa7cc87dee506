using System.Web.Mvc;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Web.Support.Ajax
{
    /// <summary>
    /// Ajax redirect action result.
    /// </summary>
    public sealed class AjaxRedirectResult : AjaxActionResult
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public override string Type
        {
            // Fixed discriminator telling the client-side handler to navigate to Url.
            get { return "Redirect"; }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string Url { get; set; }
        
        public AjaxRedirectResult(RedirectResult redirectResult)
        {
            this.Url = redirectResult.Url;
        }

        /// <summary>
        /// Route values become a concrete URL through the given helper, so the client gets an
        /// address it can follow.
        /// </summary>
        public AjaxRedirectResult(RedirectToRouteResult redirectResult, UrlHelper urlHelper)
        {
            this.Url = urlHelper.RouteUrl(redirectResult.RouteValues);
        }
    }
}
