/*
 * Turns a numeric string into a short form. It counts the digits of the first digit run, uses that
 * count to pick a power of ten and a suffix, and divides by that power. The division is built as
 * text, with the divisor from NumberForRound, and then evaluated by StringToFormula. Strings with
 * fewer than four digits come back unchanged.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class NumberFormat : NumberList
{
    protected string FormatNumber(string num)
    {
        int digitCount = 0;
        string digits = new Regex("[0-9]+").Match(num).ToString();
        // Both branches give the length of the first digit run, since in the first case the two
        // lengths are equal. Digits after a sign or decimal point don't count: "-1234.5" matches
        // "1234", giving a count of 4.
        if (num.Length == digits.Length)
            digitCount = num.Length;
        else
            digitCount = digits.Length;
        return RoundString(digitCount, num);
    }

    /// <summary>
    /// Each suffix covers three digit counts, and the power passed on is the lowest count of its
    /// band minus one, always a multiple of three. So 7 to 9 digits divide by 10^6 with "M", and 16
    /// to 18 digits divide by 10^15 with "aa". Every count of 97 or more uses "bb" and 10^96.
    /// </summary>
    private string RoundString(int num, string roundNum)
    {
        if (num >= 97)
        {
            return RoundFormula(roundNum, 96, "bb");
        }
        else if (num >= 94)
        {
            return RoundFormula(roundNum, 93,"ba");
            
        }
        else if (num >= 91)
        {
            return RoundFormula(roundNum, 90, "az");
        }
        else if (num >= 88)
        {
            return RoundFormula(roundNum, 87, "ay");        
        }
        else if (num >= 85)
        {
            return RoundFormula(roundNum, 84, "ax");    
        }
        else if (num >= 82)
        {
            return RoundFormula(roundNum, 81, "aw");    
        }
        else if (num >= 79)
        {
            return RoundFormula(roundNum, 78, "av");    
        }
        else if (num >= 76)
        {
            return RoundFormula(roundNum, 75, "au");    
        }
        else if (num >= 73)
        {
            return RoundFormula(roundNum, 72, "at");    
        }
        else if (num >= 70)
        {
            return RoundFormula(roundNum, 69, "as");    
        }
        else if (num >= 67)
        {
            return RoundFormula(roundNum, 66, "ar");    
        } 
        else if (num >= 64)
        {
            return RoundFormula(roundNum, 63, "aq");    
        } 
        else if (num >= 61)
        {
            return RoundFormula(roundNum, 60, "ap");    
        }
        else if(num >= 58)
        {
            return RoundFormula(roundNum, 57, "ao");    
        }
        else if (num >= 55)
        {
            return RoundFormula(roundNum, 54, "an");    
        }
        else if (num >= 52)
        {
            return RoundFormula(roundNum, 51, "am");    
        }
        else if (num >= 49)
        {
            return RoundFormula(roundNum, 48, "al");    
        }
        else if (num >= 46)
        {
            return RoundFormula(roundNum, 45, "ak");    
        }
        else if (num >= 43)
        {
            return RoundFormula(roundNum, 42, "aj");    
        }
        else if (num >= 40)
        {
            return RoundFormula(roundNum, 39, "ai");    
        }
        else if (num >= 37)
        {
            return RoundFormula(roundNum, 36, "ah");    
        }
        else if (num >= 34)
        {
            return RoundFormula(roundNum, 33, "ag");    
        }
        else if (num >= 31)
        {
            return RoundFormula(roundNum, 30, "af");   
        }
        else if (num >= 28)
        {
            return RoundFormula(roundNum, 27, "ae");    
        }
        else if (num >= 25)
        {
            return RoundFormula(roundNum, 24, "ad");    
        }
        else if (num >= 22)
        {
            return RoundFormula(roundNum, 21, "ac");    
        }
        else if (num >= 19)
        {
            return RoundFormula(roundNum, 18, "ab");    
        }
        else if (num >= 16)
        {
            return RoundFormula(roundNum, 15, "aa");    
        }
        else if (num >= 13)
        {
            return RoundFormula(roundNum, 12, "T");    
        }
        else if (num >= 10)
        {
            return RoundFormula(roundNum, 9, "B");    
        }
        else if (num >= 7)
        {
            return RoundFormula(roundNum, 6, "M");    
        }
        else if (num >= 4)
        {
            return RoundFormula(roundNum, 3, "k");    
        }
        else
            return roundNum;
    }

    /// <summary>
    /// For "1234567" and power 6 this builds "1234567/" followed by NumberForRound("6"), evaluates
    /// it with a new StringToFormula and formats the result with "0.#M". The input is used whole,
    /// including any sign or decimal part.
    /// </summary>
    private string RoundFormula(string number, int power, string suffix)
    {
        string formula = number + "/" + NumberForRound(power.ToString());
        StringToFormula calculator = new StringToFormula();
        return calculator.Eval(formula).ToString("0.#"+suffix);
    }
}
