namespace Framework.Exceptions;

/// <summary>
/// A save that the "before save" automations refused; the message names them.
/// </summary>
public class SaveRefusedException(string automations) : Exception($"{Localization.Exceptions.SaveRefusedByAutomation}: «{automations}»")
{
}
