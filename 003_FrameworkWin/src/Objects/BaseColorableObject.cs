namespace Framework.Win;

/// <summary>
/// A record shown in its own colour: a grid paints each of its rows with the row's Color.
/// </summary>
public abstract class BaseColorableObject
{
    public abstract Color? Color { get; set; }
}
