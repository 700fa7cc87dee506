/*
 * Read-only pairing of a user with one UserRole value.
 */
namespace RENTELIO.Domain.Users
{
	public interface IUserRoleAssignment : IEntity
	{
		IUser User { get; }
		UserRole UserRole { get; }
	}
}
