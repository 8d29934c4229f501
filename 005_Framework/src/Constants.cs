namespace Framework;

public static class Constants
{
    /// <summary>
    /// The smallest date the database (SQL Server datetime) stores.
    /// </summary>
    public static readonly DateTime MIN_DATE = new DateTime(1753, 1, 1);

    /// <summary>
    /// The operators a user parameter offers, in the order the editors index them.
    /// </summary>
    public static readonly string[] PARAMETER_OPERATORS = ["=", ">", ">=", "<", "<=", "<>", "between"];
}
