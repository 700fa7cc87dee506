/*
 * Named roles a user can be given through an IUserRoleAssignment.
 */
namespace RENTELIO.Domain.Users
{
	public enum UserRole
	{
	    Architect,
	    Developer,
	    Manager,
	    Operator,
	    ComponentManager,
		ReleaseManager,
		EnvironmentManager,
		Administrator,
		Readonly,
    }
}
