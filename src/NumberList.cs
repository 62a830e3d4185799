/*
 * Holds the digit strings "0" to "9" and passes "10" and an exponent string to
 * MathScript.instance.Pow.
 */
using System.Collections.Generic;
using UnityEngine;

public class NumberList
{
	protected List<string> numbers = new List<string>() { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

    protected string NumberForRound(string n)
    {
        return MathScript.instance.Pow("10", n);
    }
}
