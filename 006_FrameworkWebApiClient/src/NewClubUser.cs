namespace Framework.WebApi.Client;

/// <summary>
/// Provisions a FAC_User for a new club with the specified email and links it to specific Employee or Transactor data.
/// </summary>
/// <param name="Email">The email address of the user account. Must be unique and available in the system.</param>
/// <param name="EmployeeId">The primary key of the Entity.Employee record representing the employee.</param>
/// <param name="LastName">The last name to assign to the employee record.</param>
/// <param name="FirstName">The first name to assign to the employee record.</param>
/// <param name="RoleId">The numeric identifier of the role. This role will automatically be assigned to the user. </param>
/// <param name="TransactorId">The primary key of the Entity.Transactor record representing the customer. This identifier links the user
/// account to the appropriate customer data within the platform.</param>
internal sealed record NewClubUser(string Email, int? EmployeeId, string LastName, string FirstName, int? RoleId, int? TransactorId);
