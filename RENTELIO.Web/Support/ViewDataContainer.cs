/*
 * IViewDataContainer that starts with an empty view data dictionary typed for TModel.
 */
using System.Web.Mvc;

namespace RENTELIO.Web.Support
{
    public class ViewDataContainer<TModel> : IViewDataContainer
    {
        public ViewDataContainer()
        {
            ViewData = new ViewDataDictionary<TModel>();
        }

        public ViewDataDictionary ViewData { get; set; }
    }
}
