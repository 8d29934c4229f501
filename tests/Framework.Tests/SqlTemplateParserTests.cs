/*
 * Each test builds a template from SqlTemplateSyntax tokens, or writes a token literally. It
 * parses the template with a new parser for the Erp dialect and checks the resulting SqlText and
 * Parameters. Parse takes the template, the user values as ParameterValue by name, and the global
 * values, and either dictionary may be null. The tests show that values are passed as parameters
 * and that empty filters drop out. They also show that BETWEEN ends are ordered, that unknown
 * names throw, and how counts and JSON ranges are read.
 */
using Framework.SqlEngine;
using Framework.SqlFilters;
using Framework.SqlParsing;
using Framework.SqlParsing.Utils;
using System.Text.Json;
using Xunit;

namespace Framework.Tests;

// The SQL template parser on the tokens SqlTemplateSyntax writes (the automation SQL editor's shortcuts).
public class SqlTemplateParserTests
{
    private static SqlTemplateParser Parser() => new(SqlDialectFactory.GetDialect(DbProvider.Erp));

    private static Dictionary<string, ParameterValue> Params(params ParameterValue[] values)
        => values.ToDictionary(v => v.Name, StringComparer.OrdinalIgnoreCase);

    [Fact]
    public void UserValueBecomesParameter()
    {
        var template = "SELECT * FROM dbo.tblMember WHERE Code = " + SqlTemplateSyntax.Value("Code");
        var parsed = Parser().Parse(template, Params(new ParameterValue { Name = "Code", Value = 42, DataType = ParameterDataType.Integer }), null);

        Assert.DoesNotContain("{{", parsed.SqlText);
        // The value 42 must not appear in the text: it is sent as a parameter whose name stands in
        // the SQL instead.
        Assert.DoesNotContain("42", parsed.SqlText);
        var parameter = Assert.Single(parsed.Parameters);
        Assert.Equal(42, parameter.Value);
        Assert.Contains(parameter.Name, parsed.SqlText);
    }

    [Fact]
    public void FilterWithoutValueIsLeftOut()
    {
        var template = "SELECT * FROM dbo.tblMember WHERE 1 = 1 AND " + SqlTemplateSyntax.Filter("DYNAMIC", "LastName", "Name");
        var withValue = Parser().Parse(template, Params(new ParameterValue { Name = "Name", Value = "Παπαδόπουλος", DataType = ParameterDataType.String, SelectedOperator = ConditionalOperator.EQUAL }), null);
        var without = Parser().Parse(template, Params(new ParameterValue { Name = "Name", Value = null, DataType = ParameterDataType.String, SelectedOperator = ConditionalOperator.EQUAL }), null);

        Assert.Contains("LastName", withValue.SqlText);
        Assert.Equal("Παπαδόπουλος", Assert.Single(withValue.Parameters).Value);
        // With no value the filter becomes 1=1, so the template reads WHERE 1 = 1 AND 1=1 and the
        // AND before it stays valid.
        Assert.Contains("1=1", without.SqlText);
        Assert.DoesNotContain("LastName", without.SqlText);
        Assert.Empty(without.Parameters);
    }

    [Fact]
    public void BetweenTakesTwoParameters()
    {
        var template = "SELECT * FROM dbo.tblTransaction WHERE " + SqlTemplateSyntax.Filter("BETWEEN", "Amount", "Range");
        // The ends are given the wrong way round: the parser orders them.
        var parsed = Parser().Parse(template, Params(new ParameterValue { Name = "Range", Value = new List<object> { 500, 100 }, DataType = ParameterDataType.Integer }), null);

        Assert.Contains("BETWEEN", parsed.SqlText.ToUpperInvariant());
        // Given 500 and 100, the parameters come out as 100 then 500.
        Assert.Equal(new object[] { 100, 500 }, parsed.Parameters.Select(p => p.Value).ToArray());
    }

    [Fact]
    public void GlobalValueComesFromContext()
    {
        var template = "SELECT * FROM dbo.tblUser WHERE UserId = " + SqlTemplateSyntax.GlobalValue("UserId");
        // No user values are given; the global UserId 7 comes from the third argument and still
        // becomes a parameter.
        var parsed = Parser().Parse(template, null, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["UserId"] = 7 });

        Assert.Equal(7, Assert.Single(parsed.Parameters).Value);
        Assert.DoesNotContain("{{", parsed.SqlText);
    }

    [Fact]
    public void UnknownParameterIsReported()
    {
        var template = "SELECT * FROM dbo.tblMember WHERE Code = " + SqlTemplateSyntax.Value("Missing");
        // A token whose name is in neither dictionary throws rather than leaving the token in the
        // SQL.
        Assert.Throws<KeyNotFoundException>(() => Parser().Parse(template, null, null));
    }

    [Fact]
    public void TopTakesTheCount()
    {
        var template = "SELECT " + SqlTemplateSyntax.Top("Take") + " * FROM dbo.tblMember";
        var parsed = Parser().Parse(template, Params(new ParameterValue { Name = "Take", Value = 10, DataType = ParameterDataType.Integer }), null);

        Assert.Contains("TOP", parsed.SqlText.ToUpperInvariant());
        Assert.DoesNotContain("{{", parsed.SqlText);
    }

    [Fact]
    public void TopTakesTheCountNamedWithTheAtSign()
    {
        // The literal token names the count with a leading @, which still finds "Take", and the
        // count is written into the text itself as TOP 10.
        var parsed = Parser().Parse("SELECT {{?TOP, @Take}} * FROM dbo.tblMember", Params(new ParameterValue { Name = "Take", Value = 10, DataType = ParameterDataType.Integer }), null);

        Assert.Contains("TOP 10", parsed.SqlText.ToUpperInvariant());
    }

    [Fact]
    public void RangeReadFromJsonKeepsWholeNumbers()
    {
        var template = "SELECT * FROM dbo.tblTransaction WHERE " + SqlTemplateSyntax.Filter("BETWEEN", "Amount", "Range");
        // A JSON array works like a list: [500, 100] as Integer gives the ints 100 and 500.
        var whole = Parser().Parse(template, Params(new ParameterValue { Name = "Range", Value = JsonDocument.Parse("[500, 100]").RootElement, DataType = ParameterDataType.Integer }), null);
        var mixed = Parser().Parse(template, Params(new ParameterValue { Name = "Range", Value = JsonDocument.Parse("[2.5, 1]").RootElement, DataType = ParameterDataType.Decimal }), null);

        Assert.Equal(new object[] { 100, 500 }, whole.Parameters.Select(p => p.Value).ToArray());
        // Whole numbers stay int even in a Decimal range, so [2.5, 1] gives 1 and 2.5m in order.
        Assert.Equal(new object[] { 1, 2.5m }, mixed.Parameters.Select(p => p.Value).ToArray());
    }
}
