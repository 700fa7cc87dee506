/*
 * Carries a component's id and name for dependency views.
 */
using RENTELIO.Domain;
using RENTELIO.Domain.Development;

namespace RENTELIO.Web.Models.Development
{
    public class DependencyComponentViewModel : INamedViewModel
    {
        public int Id
        {
            get; set;
        }

        public string Name
        {
            get; set;
        }

        /// <summary>
        /// Parameterless constructor for creating an empty instance.
        /// </summary>
        public DependencyComponentViewModel()
        {
            //default constructor.
        }

        /// <summary>
        /// Copies only Id and Name from the component.
        /// </summary>
        public DependencyComponentViewModel(IComponent model)
        {
            Id = model.Id;
            Name = model.Name;
        }
    }
}
