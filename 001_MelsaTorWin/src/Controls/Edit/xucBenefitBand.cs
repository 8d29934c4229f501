/*
 * Builds the edit form for one benefit age band, with from and to ages, a nullable amount and a
 * gift text, and suggests an age for a band still lacking one.
 */
#nullable enable

using Framework.Win.Controls.Base;
using Framework.XPO;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit;

/// <summary>
/// An age band of one benefit kind with its own amount and gift.
/// </summary>
public class xucBenefitBand : EditUserControl
{
    public xucBenefitBand(BenefitBand band) : base(band)
    {
        Name = nameof(xucBenefitBand);

        var layout = new CodeLayout(this, new System.Drawing.Size(560, 200), "layoutBenefitBand");

        layout.Row(("FromAge", CodeLayout.Count()), ("ToAge", CodeLayout.Count()));
        layout.Row(("Amount", CodeLayout.Amount(nullable: true)));
        layout.Row(("Gift", CodeLayout.Text()));

        Initialize();

        // Both ages at zero means none was entered yet; without a kind id no suggestion is made
        // and the zeros stay.
        if (band.FromAge == 0 && band.ToAge == 0 && band.BenefitKindId != null)
            band.FromAge = band.ToAge = BenefitBand.NextAge(band.BenefitKindId, band);
    }
}
