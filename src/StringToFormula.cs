using System;
using System.Globalization;

// Evaluates + - * / and parentheses on decimal numbers, e.g. "12345/1000" gives 12.345.
public class StringToFormula
{
    private string text;
    private int pos;

    public double Eval(string expression)
    {
        text = expression ?? string.Empty;
        pos = 0;
        double value = ParseSum();
        SkipSpaces();
        if (pos < text.Length)
            throw new FormatException("Unexpected '" + text[pos] + "' in " + text);
        return value;
    }

    private double ParseSum()
    {
        double value = ParseProduct();
        while (true)
        {
            if (Take('+'))
                value += ParseProduct();
            else if (Take('-'))
                value -= ParseProduct();
            else
                return value;
        }
    }

    private double ParseProduct()
    {
        double value = ParseFactor();
        while (true)
        {
            if (Take('*'))
                value *= ParseFactor();
            else if (Take('/'))
                value /= ParseFactor();
            else
                return value;
        }
    }

    private double ParseFactor()
    {
        if (Take('-'))
            return -ParseFactor();
        if (Take('+'))
            return ParseFactor();
        if (Take('('))
        {
            double value = ParseSum();
            if (!Take(')'))
                throw new FormatException("Missing ')' in " + text);
            return value;
        }
        int start = pos;
        while (pos < text.Length && (text[pos] >= '0' && text[pos] <= '9' || text[pos] == '.'))
            pos++;
        if (pos == start)
            throw new FormatException("Number expected at " + start + " in " + text);
        return double.Parse(text.Substring(start, pos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
    }

    private bool Take(char c)
    {
        SkipSpaces();
        if (pos < text.Length && text[pos] == c)
        {
            pos++;
            return true;
        }
        return false;
    }

    private void SkipSpaces()
    {
        while (pos < text.Length && char.IsWhiteSpace(text[pos]))
            pos++;
    }
}
