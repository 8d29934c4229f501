/// <summary>
/// Delegate type that takes no arguments and returns nothing.
/// </summary>
public delegate void RunDataIntegrationScenario();
