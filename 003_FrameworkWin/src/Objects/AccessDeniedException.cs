/*
 * Defines an ignored exception whose message fills the localized access-denied text with the
 * action and the type's lower-cased genitive-plural caption.
 */
using Framework.Entities;
using Framework.Exceptions;
using Framework.Win.Localization;
using System;

namespace Framework.Win.Objects
{
    public class AccessDeniedException : IgnoredException
    {
        public AccessDeniedException(Type type, string action)
            : base(string.Format(Localization.Exceptions.AccessDenied, action, type.GetCaption(Framework.Enums.CaptionType.GenitivePlural).ToLower()))
        {
        }
    }
}
