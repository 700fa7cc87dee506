/*
 * Adds a name to the base view model contract.
 */
using RENTELIO.Domain;

namespace RENTELIO.Web.Models
{
    public interface INamedViewModel : IViewModel
    {
        string Name
        {
            get; set;
        }
    }
}
