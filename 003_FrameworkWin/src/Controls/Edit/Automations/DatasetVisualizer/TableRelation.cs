/*
 * Two relation sides, one or many, in the automations namespace.
 */
namespace Framework.Win.Controls.Edit.Automations.DatasetVisualizer;

public enum TableRelation
{
    One,
    Many
}
