using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using Framework.Win.Controls.Editor.DateRangePicker;
using Xunit;

namespace Framework.Win.Tests;

[Collection(nameof(Club))]
public class DateRangePickerTests(Club club)
{
    // The picker's preset menu sets the range of the chosen period; "next month" runs from the first to the last day of the
    // month after this one.
    [Fact]
    public void NextMonthPresetSetsTheWholeNextMonth() => Ui.Run(() =>
    {
        using var host = new Form { Size = new Size(400, 200) };
        // Made as the user parameters panel makes it: its preset buttons are added when its settings end their initialization.
        var picker = new DateRangePicker { Width = 300 };
        picker.Properties.BeginInit();
        host.Controls.Add(picker);
        ((System.ComponentModel.ISupportInitialize)picker.Properties).EndInit();
        host.Show();

        picker.PerformClick(picker.Properties.Buttons.Single(b => b.Kind == ButtonPredefines.Glyph && b.Tag == null));
        var menu = Ui.Field<PopupMenu>(picker.Properties, "_popupMenu");
        menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).OfType<BarButtonItem>().Single(i => i.Caption == "Επόμενος μήνας").PerformClick();

        var start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
        Assert.Equal(start, picker.StartDate);
        Assert.Equal(start.AddMonths(1).AddDays(-1), picker.EndDate);
    });
}
