using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings
{
	/// <summary>
	/// Base for every map. It maps Id and turns off lazy loading, so all mapped entities load
	/// eagerly.
	/// </summary>
	public abstract class EntityMap<T> : ClassMap<T> where T : IEntity
	{
		protected EntityMap()
		{
			Id(x => x.Id);
			Not.LazyLoad();
		}
	}

	public abstract class NamedEntityMap<T> : EntityMap<T> where T : INamedEntity
	{
		protected NamedEntityMap()
		{
			// Every named entity requires a name.
			Map(x => x.Name).Not.Nullable();
		}
	}

	public abstract class DescribedEntityMap<T> : NamedEntityMap<T> where T : IDescribedEntity
	{
		protected DescribedEntityMap()
		{
			Map(x => x.Description);
		}
	}
}
