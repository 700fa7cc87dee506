/*
 * Adds AJAX support on top of the generic CRUD controller. Every view model gets a PostUrl
 * pointing back at the current route. The POST Create and Edit actions run the base logic
 * unchanged, and only for an AJAX request do they wrap the returned result in JSON built by
 * AjaxActionResult.Create.
 */
using System.Web.Mvc;

namespace RENTELIO.Web.Controllers
{
    using RENTELIO.Domain;
    using RENTELIO.Support.Exceptions;
    using RENTELIO.Web.Models;
    using RENTELIO.Web.Support.Ajax;

    public abstract class AjaxEnabledBaseCRUDController<TModelInterface, TModel, TViewModel> : BaseCRUDController<TModelInterface, TModel, TViewModel>
        where TModelInterface : IEntity
        where TModel : class, TModelInterface
        where TViewModel : BaseViewModel<TModelInterface>, IAjaxEnabledViewModel, new()
    {
        protected override void PrepareViewModelForView(TViewModel viewModel)
        {
            base.PrepareViewModelForView(viewModel);
            // Rebuilding the URL from the current route values makes the form post back to the
            // same controller, action and id it was rendered from.
            viewModel.PostUrl = this.Url.RouteUrl(this.Url.RequestContext.RouteData.Values);
        }

        public override ActionResult Create(TViewModel viewModel)
        {
            ActionResult result = base.Create(viewModel);

            if (this.Request.IsAjaxRequest())
            {
                result = Json(AjaxActionResult.Create(result, this.Url));
            }

            return result;
        }

        public override ActionResult Edit(int id, TViewModel viewModel)
        {
            ActionResult result = base.Edit(id, viewModel);

            if (this.Request.IsAjaxRequest())
            {
                result = Json(AjaxActionResult.Create(result, this.Url));
            }

            return result;
        }
    }
}
