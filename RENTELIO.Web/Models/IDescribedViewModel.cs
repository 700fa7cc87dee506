/*
 * Adds a description to the named view model contract.
 */
using System.Web.Mvc;
using RENTELIO.Domain;

namespace RENTELIO.Web.Models
{
    public interface IDescribedViewModel : INamedViewModel
    {
        string Description
        {
            get; set;
        }
    }
}
