using Framework.Validation.Rules;
using Xunit;

namespace Framework.Tests;

// Validation rules as an edit window checks them on save: the rule is parsed into a tree and evaluated on the record.
public class ValidationRuleTests
{
    public class Record
    {
        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public int D { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public Record Parent { get; set; }
    }

    [Theory]
    [InlineData("A < 2 AND B <= 2", true)]
    [InlineData("Name == \"Γιάννης Παπάς\"", true)]
    [InlineData("Status == <rt>Active<\\rt>", true)]
    [InlineData("A == 9 AND ( B == 2 OR C == 3 ) AND D == 4", false)]
    [InlineData("Parent.A == 1", false)]
    [InlineData("Parent.[A] == 1", false)]
    public void RuleIsEvaluatedOnTheRecord(string rule, bool expected)
    {
        var record = new Record { A = 1, B = 2, C = 3, D = 4, Name = "Γιάννης Παπάς", Status = "Active" };

        Assert.Equal(expected, new ValidationRuleParser(record).Parse(rule).Result);
    }
}
