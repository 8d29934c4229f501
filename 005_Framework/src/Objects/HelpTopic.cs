using System;
using System.Reflection;
using System.Text;
using Framework.Attributes;
using Framework.XPO;

namespace Framework.Objects;

/// <summary>
/// Identifies a help topic: the <c>Page</c> coordinate of a help page plus an optional
/// <c>Section</c> (in-page anchor, or the <see cref="ListSection"/> list zone).
/// </summary>
public sealed record HelpTopic(string Page, string Section = null)
{
    /// <summary>
    /// The in-page section anchor for a page's list grid.
    /// </summary>
    public const string ListSection = "list";

    /// <summary>
    /// Resolves the topic for a type: the explicit <see cref="HelpPageAttribute"/> wins,
    /// then any page's attribute on <see cref="CustomBaseDBItem"/>, then the page is derived
    /// from the type name itself (they match one-to-one).
    /// </summary>
    /// <param name="type">The form, UserControl, View model or DB item type.</param>
    /// <param name="section">The section to point at, overriding an inherited one.</param>
    public static HelpTopic ForType(Type type, string section = null)
    {
        // The attribute is read from this type only, not inherited; subclasses of CustomBaseDBItem
        // fall back to the base class's attribute.
        var attribute = type.GetCustomAttribute<HelpPageAttribute>(false)
                        ?? (type.IsSubclassOf(typeof(CustomBaseDBItem))
                            ? typeof(CustomBaseDBItem).GetCustomAttribute<HelpPageAttribute>(false) : null);
        if (attribute != null)
        {
            // A section set on the attribute takes the place of the section passed in.
            return new HelpTopic(attribute.Page, attribute.Section ?? section);
        }
        return new HelpTopic(PageName(type), section);
    }

    /// <summary>
    /// <c>frmSalesOrder</c> and <c>xucSalesOrderUserControl</c> are both the page
    /// <c>sales-order</c>; the prefixes and the <c>UserControl</c> suffix carry no meaning.
    /// </summary>
    public static string PageName(Type type)
    {
        var name = type.Name;
        // A generic name like "Foo`1" is cut at the backtick.
        var generic = name.IndexOf('`');
        if (generic > 0)
        {
            name = name[..generic];
        }
        // "xuc" is removed before "frm"; each is removed only when an upper-case letter follows,
        // so "frame" stays as is.
        name = WithoutPrefix(WithoutPrefix(name, "xuc"), "frm");
        // The length check keeps a name that is just "UserControl" from becoming empty.
        if (name.Length > "UserControl".Length && name.EndsWith("UserControl", StringComparison.Ordinal))
        {
            name = name[..^"UserControl".Length];
        }
        return Slug(name);
    }

    /// <summary>
    /// <c>lcgMain</c> and <c>tabConfiguration</c> are the section <c>main</c> /
    /// <c>configuration</c>; a group without a name of its own maps to none.
    /// </summary>
    public static string SectionName(string groupName)
    {
        // Designer default names like "layoutControlGroup1" have no section of their own.
        if (string.IsNullOrWhiteSpace(groupName) || groupName.StartsWith("layoutControlGroup", StringComparison.Ordinal))
        {
            return null;
        }
        var name = Slug(WithoutPrefix(WithoutPrefix(groupName, "lcg"), "tab"));
        return name.Length > 0 ? name : null;
    }

    private static string WithoutPrefix(string name, string prefix)
    {
        return name.Length > prefix.Length && name.StartsWith(prefix, StringComparison.Ordinal)
                                           && char.IsUpper(name[prefix.Length])
               ? name[prefix.Length..] : name;
    }

    /// <summary>
    /// <c>SalesOrder</c> → <c>sales-order</c>, <c>IbanBIC</c> → <c>iban-bic</c>; anything that
    /// is not an ASCII letter or digit folds into the separator.
    /// </summary>
    public static string Slug(string name)
    {
        var slug = new StringBuilder(name.Length + 8);
        for (var index = 0; index < name.Length; index++)
        {
            var item = name[index];
            // Anything above 127 or not a letter or digit becomes a single "-", and there is never
            // a leading "-".
            if (item > 127 || !char.IsLetterOrDigit(item))
            {
                if (slug.Length > 0 && slug[^1] != '-')
                {
                    slug.Append('-');
                }
                continue;
            }
            // A dash goes before a capital that follows a lower-case letter or digit, or that ends
            // a run of capitals, so "IbanBIC" gives "iban-bic" and "BICCode" gives "bic-code".
            if (char.IsUpper(item) && index > 0 && slug.Length > 0 && slug[^1] != '-'
                && (char.IsLower(name[index - 1]) || char.IsDigit(name[index - 1])
                    || (char.IsUpper(name[index - 1]) && index + 1 < name.Length && char.IsLower(name[index + 1]))))
            {
                slug.Append('-');
            }
            slug.Append(char.ToLowerInvariant(item));
        }
        // Trims the trailing dash left by something like "Name_".
        return slug.ToString().Trim('-');
    }

    /// <summary>
    /// The guide URL of the topic: <c>sales-order/</c> or <c>sales-order/#configuration</c> after the guide.
    /// </summary>
    public string Address(string guide)
    {
        // The guide is added as given, so it must end with "/"; page and section are escaped.
        return guide + Uri.EscapeDataString(Page) + "/" + (string.IsNullOrEmpty(Section)
            ? string.Empty : "#" + Uri.EscapeDataString(Section));
    }
}
