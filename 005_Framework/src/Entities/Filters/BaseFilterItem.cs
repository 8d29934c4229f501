/*
 * Describes a named filter: a caption, an SVG icon, a criteria expression and a saved layout, with
 * child items in FilterItems. GridViewFilterItem adds nothing to the base. PivotFilterItem also
 * records an object type and serializes it by its full name.
 */
using DevExpress.Data.Filtering;
using DevExpress.Utils.Svg;
using Framework.Functions;
using System;
using System.Collections.Generic;

namespace Framework.Entities.Filters;

#region System

public class BaseFilterItem : IFilterItem
{
    #region Constructors

    public BaseFilterItem()
    {
    }

    public BaseFilterItem(string caption, string icon = null, CriteriaOperator criteria = null)
    {
        Caption = caption;
        // The icon name is resolved into an SvgImage once, here, and the name itself is not kept.
        Icon = ImageFunctions.GetDevExpressSVGImage(icon);
        Criteria = criteria;
    }

    #endregion Constructors

    #region Properties

    public string Caption { get; set; }

    public SvgImage Icon { get; set; }

    public string LayoutXml { get; set; }

    public CriteriaOperator Criteria { get; set; }

    public Type ItemType { get; set; }

    /// <summary>
    /// Starts as an empty list, so callers can add children without a null check.
    /// </summary>
    public List<BaseFilterItem> FilterItems { get; set; } = [];

    #endregion Properties

    #region Functions

    /// <summary>
    /// Returns the caption, so any list that displays items through ToString shows the caption.
    /// </summary>
    public override string ToString()
    {
        return Caption;
    }

    #endregion Functions
}

public class GridViewFilterItem : BaseFilterItem
{
    #region Constructors

    public GridViewFilterItem() : base()
    {
    }

    public GridViewFilterItem(string caption, string icon = null, CriteriaOperator criteria = null) : base(caption, icon, criteria)
    {
    }

    #endregion Constructors
}

public class PivotFilterItem : BaseFilterItem
{
    #region Constructors

    public PivotFilterItem() : base()
    {
    }

    public PivotFilterItem(Type objectType, string caption, string icon = null, CriteriaOperator criteria = null) : base(caption, icon, criteria)
    {
        ObjectType = objectType;
    }

    #endregion Constructors

    #region Properties

    [System.Xml.Serialization.XmlIgnore]
    public Type ObjectType { get; set; }

    /// <summary>
    /// XmlSerializer cannot write a Type, so the type is written as its full name and resolved back
    /// on read. A null type gives a null string, and no element is written.
    /// </summary>
    [System.Xml.Serialization.XmlElement("ObjectType")]
    public string ObjectTypeString
    {
        // Custom property needed for serialization
        get
        {
            return ObjectType?.FullName;
        }
        set
        {
            ObjectType = ReflectionFunctions.GetTypeFromExactString(value);
        }
    }

    #endregion Properties
}

#endregion
