using System.Globalization;
using Xunit;

public class MathScriptTests
{
    const string Z32 = "00000000000000000000000000000000";
    const string Big = "123456789012345678901234567890123456789012345678901234567890";
    readonly MathScript ms = MathScript.instance;

    public MathScriptTests()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Theory]
    [InlineData("+", Big, "1", "123456789012345678901234567890123456789012345678901234567891")]
    [InlineData("+", "99999999999999999999999999", "1", "100000000000000000000000000")]
    [InlineData("+", "0.1", "0.2", "0.3")]
    [InlineData("+", "", "5", "5")]
    [InlineData("+", "", "", "0")]
    [InlineData("-", "5", "7.5", "-2.5")]
    [InlineData("-", "1.5", "1.50", "0")]
    [InlineData("-", "", "3", "-3")]
    [InlineData("-", "1" + Z32, "1", "99999999999999999999999999999999")]
    [InlineData("*", Big, "1000", Big + "000")]
    [InlineData("*", "1000", "0.3", "300")]
    [InlineData("*", "-3", "1.5", "-4.5")]
    [InlineData("*", "", "7", "0")]
    [InlineData("/", "20", "10", "2")]
    [InlineData("/", "250", "100", "2.5")]
    [InlineData("/", "1", "3", "0.33333333333333333333")]
    [InlineData("/", "-2", "3", "-0.66666666666666666666")]
    [InlineData("/", "1" + Z32 + Z32, "4", "25" + Z32 + "000000000000000000000000000000")]
    public void ArithmeticIsExact(string op, string a, string b, string expected)
    {
        string result = op switch
        {
            "+" => ms.Sum(a, b),
            "-" => ms.Subtract(a, b),
            "*" => ms.Product(a, b),
            _ => ms.Quotient(a, b),
        };
        Assert.Equal(expected, result);
    }

    [Fact]
    public void RateAddedThenSubtractedLeavesTheTotal()
    {
        string rate = ms.Quotient("20", "3");
        Assert.Equal("7", ms.Subtract(ms.Sum("7", rate), rate));
    }

    [Theory]
    [InlineData("1.50", "1.5", 0)]
    [InlineData("", "0", 0)]
    [InlineData("1" + Z32, "99999999999999999999999999999999", 1)]
    [InlineData("0.3", "0.29", 1)]
    [InlineData("-3", "2", -1)]
    [InlineData("999999", "1000000", -1)]
    public void ComparesNumerically(string a, string b, int expected)
    {
        Assert.Equal(expected, ms.Compares(a, b));
    }

    [Theory]
    [InlineData("1234.5", 1234.5)]
    [InlineData("-3", -3)]
    [InlineData("", 0)]
    [InlineData("1" + Z32, 1e32)]
    public void StringToNumGivesTheDouble(string s, double expected)
    {
        Assert.Equal(expected, ms.StringToNum(s));
    }

    [Theory]
    [InlineData("2.99", "2")]
    [InlineData("7", "7")]
    [InlineData("", "0")]
    [InlineData(Big + ".5", Big)]
    public void RoundStringKeepsTheWholePart(string s, string expected)
    {
        Assert.Equal(expected, ms.RoundString(s));
    }

    [Theory]
    [InlineData("3", "1000")]
    [InlineData("96", "1" + Z32 + Z32 + Z32)]
    public void PowOfTen(string n, string expected)
    {
        Assert.Equal(expected, ms.Pow("10", n));
    }

    [Theory]
    [InlineData("999", "999")]
    [InlineData("1000", "1k")]
    [InlineData("12345", "12.3k")]
    [InlineData("1234567", "1.2M")]
    [InlineData("1234567890123456", "1.2aa")]
    [InlineData("1234" + Z32 + Z32 + Z32, "1234bb")]
    [InlineData("", "")]
    public void FormatNumbersShortens(string s, string expected)
    {
        Assert.Equal(expected, ms.FormatNumbers(s));
    }

    [Theory]
    [InlineData("12345/1000", 12.345)]
    [InlineData("-1234567/1000000", -1.234567)]
    [InlineData("2 * (3 + 4) - 10 / 4", 11.5)]
    public void StringToFormulaEvaluates(string expression, double expected)
    {
        Assert.Equal(expected, new StringToFormula().Eval(expression), 9);
    }
}
