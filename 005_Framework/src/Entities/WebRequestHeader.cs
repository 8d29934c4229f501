/*
 * A plain name and value pair for an HTTP request header, with an empty and a two-argument
 * constructor.
 */
namespace Framework.Entities;

public class WebRequestHeader
{
    public System.String Name { get; set; }
    public System.String Value { get; set; }

    public WebRequestHeader()
    {
    }

    public WebRequestHeader(System.String name, System.String value)
    {
        Name = name;
        Value = value;
    }
}
