using System.Globalization;

// Evaluates the quotient "a/b" that NumberFormat builds, e.g. "12345/1000" gives 12.345.
public class StringToFormula
{
    public double Eval(string expression)
    {
        string[] parts = expression.Split('/');
        return double.Parse(parts[0], CultureInfo.InvariantCulture) / double.Parse(parts[1], CultureInfo.InvariantCulture);
    }
}
