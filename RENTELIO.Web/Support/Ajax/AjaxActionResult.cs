/*
 * Wraps an MVC action result for an AJAX response: views become AjaxViewResult, both redirect
 * kinds become AjaxRedirectResult, the route-based one also receiving the UrlHelper, and any other
 * result type yields null.
 */
namespace RENTELIO.Web.Support.Ajax {
	using System.Web.Mvc;

	public abstract class AjaxActionResult {

		public abstract string Type { get; }

		public static AjaxActionResult Create(ActionResult actionResult, UrlHelper urlHelper) {
			AjaxActionResult ajaxActionResult = null;
			if (actionResult is ViewResult)
				ajaxActionResult = new AjaxViewResult(actionResult as ViewResult);
			else if (actionResult is RedirectResult)
				ajaxActionResult = new AjaxRedirectResult(actionResult as RedirectResult);
			else if (actionResult is RedirectToRouteResult)
				ajaxActionResult = new AjaxRedirectResult(actionResult as RedirectToRouteResult, urlHelper);
			return ajaxActionResult;
		}
	}
}
