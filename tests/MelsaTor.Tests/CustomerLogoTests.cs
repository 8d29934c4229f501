/*
 * Opens the club settings control in an edit form, sets its logo editor to a small red bitmap and
 * saves. It then reads the club again through GenericFunctions.GetCustomer and checks that the
 * stored logo has the same size and colour.
 */
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Framework.Win.Forms;
using Framework.Functions;
using MelsaTor.Win.Controls.Edit;
using Xunit;

namespace MelsaTor.Tests;

[Collection(nameof(Club))]
public class CustomerLogoTests(Club club)
{
    // A logo picked on the club settings screen and saved is the club's logo when the club is read again.
    [Fact]
    public void LogoSavedFromTheClubSettingsIsTheClubsLogo() => Ui.Run(() =>
    {
        Assert.True(club.LoggedIn);
        var settings = new xucCustomer();
        var form = new frmEdit(settings, null, null);
        form.Show();
        Assert.True(Ui.Until(() => form.Visible));
        // A 16 by 8 image has a size that cannot be confused with a square one, and pixel (3, 3)
        // lies inside it.
        var picked = new Bitmap(16, 8);
        using (var g = Graphics.FromImage(picked)) g.Clear(Color.Red);
        Ui.Field<PictureEdit>(settings, "peLogo").Image = picked;
        Ui.Field<BarButtonItem>(form, "bbiSave").PerformClick();
        // A successful save closes or hides the form, which is what the wait looks for.
        Assert.True(Ui.Until(() => form.IsDisposed || !form.Visible));

        var logo = GenericFunctions.GetCustomer().Logo;
        Assert.Equal(new Size(16, 8), logo.Size);
        Assert.Equal(Color.Red.ToArgb(), logo.GetPixel(3, 3).ToArgb());
    });
}
