/*
 * Compares domain entities by id, adding a type check for saved entities and a by-reference rule
 * for unsaved ones.
 */
namespace RENTELIO.Domain
{
    static class EntityEqualityHelper
    {
        public static bool Equals(IEntity entity1, object entity2)
        {
            bool result = object.ReferenceEquals(entity1, entity2);

            if (!result && entity2 is IEntity)
            {
               result = EntityEqualityHelper.Equals(entity1, entity2 as IEntity);
            }

            return result;
        }

        public static bool Equals(IEntity entity1, IEntity entity2)
        {
            bool result = entity1.Id == entity2.Id;
            // Equal ids of 0 mean both entities are unsaved, so only the same instance matches.
            // Equal nonzero ids also require entity2's runtime type to be assignable to entity1's;
            // for example, a DeploymentTemplate and an ActivationTemplate that both have Id 5 are
            // unequal.
            bool isTransient = result && entity1.Id == 0;     

            return (isTransient && object.ReferenceEquals(entity1, entity2))
                || (!isTransient && entity1.GetType().IsAssignableFrom(entity2.GetType()) && result);
        }
    }
}
