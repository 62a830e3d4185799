using System;
using System.Globalization;
using System.Numerics;

// Exact arithmetic on decimal strings of any size. A value is held as an integer and a count of
// fraction digits; "" and null count as 0. Results have no exponent and no trailing fraction zeros.
public class MathScript : NumberFormat
{
    public static MathScript instance = new MathScript();

    // Quotient keeps 20 fraction digits, truncated toward zero, so RoundString(Quotient(a, b)) is the
    // exact whole part.
    private const int quotientDigits = 20;

    public string Sum(string a, string b)
    {
        Align(a, b, out BigInteger x, out BigInteger y, out int scale);
        return ToText(x + y, scale);
    }

    public string Subtract(string a, string b)
    {
        Align(a, b, out BigInteger x, out BigInteger y, out int scale);
        return ToText(x - y, scale);
    }

    public string Product(string a, string b)
    {
        Parse(a, out BigInteger x, out int sx);
        Parse(b, out BigInteger y, out int sy);
        return ToText(x * y, sx + sy);
    }

    // Dividing by zero gives "0" (a rate over a zero time earns nothing).
    public string Quotient(string a, string b)
    {
        Parse(a, out BigInteger x, out int sx);
        Parse(b, out BigInteger y, out int sy);
        if (y.IsZero)
            return "0";
        BigInteger q = BigInteger.Divide(x * BigInteger.Pow(10, sy + quotientDigits), y * BigInteger.Pow(10, sx));
        return ToText(q, quotientDigits);
    }

    public int Compares(string a, string b)
    {
        Align(a, b, out BigInteger x, out BigInteger y, out int scale);
        return Math.Sign(x.CompareTo(y));
    }

    public double StringToNum(string s)
    {
        Parse(s, out BigInteger x, out int scale);
        return double.Parse(ToText(x, scale), CultureInfo.InvariantCulture);
    }

    // Whole numbers, as the garden's labels show them: a fraction is rounded half up.
    public string FormatNumbers(string s)
    {
        return FormatNumber(string.IsNullOrEmpty(s) ? string.Empty : RoundString(Sum(s, "0.5")));
    }

    public string RoundString(string s)
    {
        Parse(s, out BigInteger x, out int scale);
        return ToText(BigInteger.Divide(x, BigInteger.Pow(10, scale)), 0);
    }

    public string Pow(string a, string n)
    {
        int e = int.Parse(n, NumberStyles.None, CultureInfo.InvariantCulture);
        Parse(a, out BigInteger x, out int scale);
        return ToText(BigInteger.Pow(x, e), scale * e);
    }

    private static void Align(string a, string b, out BigInteger x, out BigInteger y, out int scale)
    {
        Parse(a, out x, out int sx);
        Parse(b, out y, out int sy);
        scale = Math.Max(sx, sy);
        x *= BigInteger.Pow(10, scale - sx);
        y *= BigInteger.Pow(10, scale - sy);
    }

    // Accepts an optional '-' and digits with a decimal point: '.', or ',' where a float's ToString
    // in the device's culture gives one (RootManager's cycle time).
    private static void Parse(string s, out BigInteger value, out int scale)
    {
        value = BigInteger.Zero;
        scale = 0;
        if (string.IsNullOrEmpty(s))
            return;
        bool point = false;
        for (int i = s[0] == '-' ? 1 : 0; i < s.Length; i++)
        {
            if (s[i] == '.' || s[i] == ',')
                point = true;
            else
            {
                value = value * 10 + (s[i] - '0');
                if (point)
                    scale++;
            }
        }
        if (s[0] == '-')
            value = -value;
    }

    private static string ToText(BigInteger value, int scale)
    {
        if (value.IsZero)
            return "0";
        while (scale > 0)
        {
            BigInteger q = BigInteger.DivRem(value, 10, out BigInteger r);
            if (!r.IsZero)
                break;
            value = q;
            scale--;
        }
        string digits = BigInteger.Abs(value).ToString(CultureInfo.InvariantCulture);
        if (scale > 0)
        {
            digits = digits.PadLeft(scale + 1, '0');
            digits = digits.Substring(0, digits.Length - scale) + "." + digits.Substring(digits.Length - scale);
        }
        return value.Sign < 0 ? "-" + digits : digits;
    }
}
