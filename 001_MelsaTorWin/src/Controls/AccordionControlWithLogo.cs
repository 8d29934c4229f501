using System;
using System.Drawing;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors.Drawing;

namespace MelsaTor.Win.Controls;

/// <summary>
/// Swaps in a painter that draws the customer logo at the foot of the accordion.
/// </summary>
public class AccordionControlWithLogo : AccordionControl {
    protected override BaseControlPainter CreatePainter() => new AccordionControlWithLogoPainter();
}

public class AccordionControlWithLogoPainter : AccordionControlPainter {
    protected override void DrawContent(ControlGraphicsInfoArgs info) {
        base.DrawContent(info);
        // Drawn after the base content so the logo sits on top of the items.
        DrawLogo(info);
    }
    private void DrawLogo(ControlGraphicsInfoArgs e) {
        var pagging = 10;
        var actualWidth = e.Bounds.Width - pagging * 2;
        var actualHeight = e.Bounds.Height;
        var logo = Framework.GlobalVariables.CustomerLogo;
        if (logo is null) return;
        var logoWidth = logo.Width;
        var logoHeight = logo.Height;
        // Only shrinks to fit; a narrower logo keeps its width, so scale stays 1. With a 200 px
        // sidebar the limit is 180; a 360x120 logo gets scale 2 and becomes 180x60.
        if (logoWidth > actualWidth) logoWidth = actualWidth;
        var scale = (decimal)logo.Width / logoWidth;
        if (scale > 1) logoHeight = (int)Math.Round(logoHeight / scale);
        // A new bitmap is made on every paint.
        var newLogo = new Bitmap(logo, new Size(logoWidth, logoHeight));
        // Bottom edge sits 60 px above the control's bottom.
        e.Cache.DrawImage(newLogo, new Point((actualWidth - newLogo.Width + pagging) / 2, actualHeight - newLogo.Height - (pagging * 6)));
    }
}
