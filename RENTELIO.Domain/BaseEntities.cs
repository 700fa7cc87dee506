/*
 * Layers the entity contracts: an integer id, then a settable name, then a settable description.
 */
namespace RENTELIO.Domain
{
    public interface IEntity
    {
        int Id { get; }        
    }

    public interface INamedEntity : IEntity
    {
        string Name { get; set; }
    }

    public interface IDescribedEntity : INamedEntity
    {
        string Description { get; set; }
    }
}
