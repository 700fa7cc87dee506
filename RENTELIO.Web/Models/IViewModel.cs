/*
 * Base view model contract: an integer identifier only.
 */
namespace RENTELIO.Web.Models
{
    public interface IViewModel
    {
        int Id { get; set; }
    }
}
