/*
 * Holds one network adapter's name, addresses and DHCP setting as strings, each empty by default.
 * BaseExceptionLogItem keeps a list of these.
 */
#region System

namespace Framework.Entities.ExceptionHandling;

public class NetworkInfo
{
    #region Constructors

    public NetworkInfo()
    {
    }

    #endregion Constructors

    #region Properties

    public string Name { get; set; } = "";

    public string IpAddress { get; set; } = "";

    public string Submask { get; set; } = "";

    public string Gateway { get; set; } = "";

    public string DNS1 { get; set; } = "";

    public string DNS2 { get; set; } = "";

    public string DHCP { get; set; } = "";

    #endregion Properties
}

#endregion
