namespace Framework.WebApi.Client;

/// <summary>
/// Associates a FAC_User with a specific Employee or Transactor record for a club.
/// </summary>
/// <param name="Email">The email address of the FAC_User to be linked.</param>
/// <param name="EmployeeId">The primary key of the Entity.Employee record.</param>
/// <param name="TransactorId">The primary key of the Entity.Transactor record.</param>
/// <param name="LastName">The last name to assign to the employee record.</param>
/// <param name="FirstName">The first name to assign to the employee record.</param>
internal sealed record ClubUserLink(string Email, int? EmployeeId, int? TransactorId, string LastName, string FirstName);
