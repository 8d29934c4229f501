using MelsaTor.Core.Common.Enums;
using System;

namespace MelsaTor.Core.Common.CustomAttributes
{
    /// <summary>
    /// Custom attribute assigning a generic table class to a category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class GenericTablePropertiesAttribute : Attribute
    {
        /// <summary>
        /// Read through reflection to group generic table classes by category.
        /// </summary>
        public GenericTableCategory Category;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericTablePropertiesAttribute"/> class.
        /// </summary>
        /// <param name="category">The category of the generic table.</param>
        public GenericTablePropertiesAttribute(GenericTableCategory category)
        {
            this.Category = category;
        }
    }
}
