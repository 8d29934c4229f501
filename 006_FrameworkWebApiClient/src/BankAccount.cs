/*
 * Immutable value holding a bank name, IBAN and beneficiary name.
 */
namespace Framework.WebApi.Client;

public sealed record BankAccount(string Bank, string Iban, string Beneficiary);
