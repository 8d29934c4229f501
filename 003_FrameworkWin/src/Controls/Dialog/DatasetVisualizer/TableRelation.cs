/*
 * Two relation sides a table can take: one or many.
 */
namespace Framework.Win.Controls.Dialog.DatasetVisualizer;

public enum TableRelation
{
    One,
    Many
}
