using System.Globalization;
using System.Linq;
using Xunit;

// The exact decimal strings that money, prices and income rest on, and their compact display.
public class MathScriptTests
{
    const string Z32 = "00000000000000000000000000000000";
    const string Nines = "99999999999999999999999999999999";

    [Fact]
    public void CarriesComparesKeepsTheWholePartAndShortens()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        MathScript ms = MathScript.instance;
        // Carry and borrow past what a double holds.
        Assert.Equal(("1" + Z32, Nines), (ms.Sum(Nines, "1"), ms.Subtract("1" + Z32, "1")));
        Assert.Equal((0, 1, -1), (ms.Compares("1.50", "1.5"), ms.Compares("1" + Z32, Nines), ms.Compares("999999", "1000000")));
        // A rate's whole part: 20 / 7 is 2.857...
        Assert.Equal("2", ms.RoundString(ms.Quotient("20", "7")));
        Assert.Equal(new[] { "999", "8", "12.3k", "1.2M", "1.2aa", "1234bb" },
            new[] { "999", "7.71", "12345", "1234567", "1234567890123456", "1234" + Z32 + Z32 + Z32 }.Select(ms.FormatNumbers));
    }
}
