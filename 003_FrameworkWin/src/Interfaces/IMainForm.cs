/*
 * Contract for a main form that exposes DevExpress icon options, notification and alert controls
 * and SVG image collections, and adds documents in two ways.
 */
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.ToastNotifications;
using DevExpress.XtraEditors;
using Framework.Win.Controls.Base;

namespace Framework.Win.Interfaces;

public interface IMainForm
{
    FormIconOptions IconOptions { get; }
    ToastNotificationsManager NotificationManager { get; set; }
    AlertControl AlertControl { get; set; }
    SvgImageCollection SvgImageCollectionFileTypes { get; }

    SvgImageCollection SvgImageCollectionOperators { get; }
    /// <summary>
    /// Here objectType and image are optional and default to null.
    /// </summary>
    void AddDocument(Type xucType, string caption, Type objectType = null, SvgImage image = null);
    void AddDocument(BaseUserControl xuc, string caption);
}
