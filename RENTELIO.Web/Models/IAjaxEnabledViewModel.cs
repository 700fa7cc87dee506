namespace RENTELIO.Web.Models
{
    /// <summary>
    /// Represents a view model that carries the URL its form is posted to.
    /// </summary>
    public interface IAjaxEnabledViewModel
    {
        /// <summary>
        /// TemplateController sets this to the Create action when preparing copies.
        /// </summary>
        string PostUrl { get; set; }
    }
}
