/*
 * Wraps a view result for Ajax responses, typed as View, keeping only its model-state error
 * messages.
 */
using System.Linq;
using System.Web.Mvc;
using Newtonsoft.Json.Linq;

namespace RENTELIO.Web.Support.Ajax
{
    public sealed class AjaxViewResult : AjaxActionResult
    {
        public override string Type
        {
            get { return "View"; }
        }

        public string ModelError { get; set; }


        public AjaxViewResult(ViewResult viewResult)
        {
            // Fields without errors are skipped and all messages are joined by CRLF: two Name
            // errors and one Address error give three lines, and no errors give an empty string.
            this.ModelError = string.Join("\r\n", viewResult.ViewData.ModelState.Values.Where(x => x.Errors.Count > 0).Select(x => string.Join("\r\n", x.Errors.Select(y => y.ErrorMessage))));
            
        }

       
    }
}
