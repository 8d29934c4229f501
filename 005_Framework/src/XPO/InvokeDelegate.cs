namespace Framework.XPO;

/// <summary>
/// An action the session runs at a set point of its work (e.g. just before it commits).
/// </summary>
public delegate void InvokeDelegate();
