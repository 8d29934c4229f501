/*
 * Pairs a CLR type with its singular caption for display; the parameterless constructor leaves
 * both unset.
 */
using System;
using Framework.Enums;
using DevExpress.Xpo;

namespace Framework.XPO
{
    public class DBItemType
    {
        public string DisplayName { get; set; }

        public Type Type { get; set; }

        public DBItemType()
        { }

        public DBItemType(Type type)
        {
            DisplayName = type.GetCaption(CaptionType.Singular);
            Type = type;
        }
    }
}
