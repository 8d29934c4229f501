/*
 * Internal contract of two parameterless methods that raise HTML-changed and loaded notifications.
 */
namespace Framework.Win.Controls.Editor.DXHtmlEditorWebViewControl;

internal interface IDXHtmlEditorAPI
{
    void RaiseOnHtmlChanged();

    void RaiseOnLoaded();
}
