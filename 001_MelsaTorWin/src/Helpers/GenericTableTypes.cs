using System.Reflection;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Win
{
    /// <summary>
    /// The reference-table categories a class is listed under, from its <see cref="GenericTablePropertiesAttribute"/>.
    /// </summary>
    internal static class GenericTableTypes
    {
        public static bool ShouldHaveGenericTableCategories(this Type type) => type.IsDefined(typeof(GenericTablePropertiesAttribute), true);

        public static List<GenericTableCategory> GetGenericTableCategories(this Type type) =>
            type.GetCustomAttributes<GenericTablePropertiesAttribute>(true).Select(a => a.Category).ToList();
    }
}
