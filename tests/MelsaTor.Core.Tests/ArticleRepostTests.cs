using MelsaTor.Core.Entities.Accounting;
using Xunit;

namespace MelsaTor.Core.Tests;

public class ArticleRepostTests : DbTest
{
    // Deleting a payment's automatic article (the article list's Delete) posts the payment again in the same commit:
    // the payment is linked to the new article's lines by the key that article was saved with.
    [Fact]
    public void PaymentOfADeletedAutomaticArticleLinksItsNewArticle()
    {
        using var s = Session();
        var member = NewMember(s, "Παπαδόπουλος", "Γιώργος", "101");
        Debt(s, member, 10m, new DateTime(2025, 1, 1));
        s.CommitChanges();
        var (payments, _, _) = member.CalculatePayment(10m, new DateTime(2025, 2, 3), null, s);
        payments.ForEach(p => p.Save());
        s.CommitChanges();

        payments[0].AccountingArticleId.Delete();
        s.CommitChanges();

        Assert.Equal(2, Convert.ToInt32(s.ExecuteScalar("SELECT COUNT(*) FROM [tblTransaction] t JOIN [tblAccountingArticleLine] l ON l.[AccountingArticleId] = t.[AccountingArticleId]")));
    }
}
