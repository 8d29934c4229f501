/*
 * Carries a ValidationSource setting, set at construction or later; the parameterless constructor
 * leaves it at the enum default.
 */
using Framework.Enums;

namespace Framework.Validation
{
    public class ValidationOptions
    {
        public ValidationOptions()
        { }

        public ValidationOptions(ValidationSource validationSource)
        {
            ValidationSource = validationSource;
        }

        public ValidationSource ValidationSource { get; set; }
    }
}
