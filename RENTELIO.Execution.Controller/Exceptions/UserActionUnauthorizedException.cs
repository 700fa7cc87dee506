/*
 * A serializable exception for a user who lacks a needed role. Its message names the refused
 * action and lists the required roles, joined by ", " and placed right after "Roles:".
 */
using System;
using RENTELIO.Domain.Users;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Controller.Exceptions
{
  [Serializable]
  internal class UserActionUnauthorizedException  : BaseException
  {
    public UserActionUnauthorizedException(
      String action, params UserRole[] requiredRoles)
      : base(String.Format(
        "The user is not authorized to perform the {0} action. It "
        + "misses one of the following Roles:{1}.",
        action, String.Join(", ", requiredRoles))) {
    }
  }
}
