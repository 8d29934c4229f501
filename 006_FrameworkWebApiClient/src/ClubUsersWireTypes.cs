using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace Framework.WebApi.Client
{
   /// <summary>
   /// Wire format of the persons list. Adds an Unreachable list of values that didn't resolve to a person.
   /// </summary>
   public sealed record ManagedUsers(List<ManagedUser> Persons, List<string> Unreachable);

   /// <summary>Wire format of one role.</summary>
   public sealed record ClubRole(
      int    RoleId,
      string Name,
      bool   Enabled);

   /// <summary>Wire format of one employee.</summary>
   public sealed record ClubEmployee(
      int    EmployeeId,
      string Name,
      bool   HasUser);

   /// <summary>Wire format of one transactor.</summary>
   public sealed record ClubTransactor(
      int    TransactorId,
      string Name,
      bool   HasUser);

   /// <summary>Wire format of the staff snapshot. Transactors may be null.</summary>
   public sealed record ClubStaff(
      List<ClubRole>        Roles,
      List<ClubEmployee>    Employees,
      List<ClubTransactor>? Transactors = null);

   /// <summary>An (email, club) login pair.</summary>
   public sealed record ClubLogin(
      string Email,
      string Club);

   /// <summary>Wire format of the result of deleting logins.</summary>
   public sealed record LoginsDeleted(
      List<ClubLogin>      Deleted,
      List<ClubLogin>      Kept,
      List<string>         Unreachable,
      List<ClubLogin>?     Moved           = null,
      int                  MovedReferences = 0);
}
