// Stand-in for the CalcEngine library's CalcEngine: expressions evaluated by NCalc with the Variables set.
using System;
using System.Collections.Generic;
using System.Globalization;
using NCalc;

namespace CalcEngine
{
    public class CalcEngine
    {
        public Dictionary<string, object> Variables { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        // Numbers come back as double, as CalcEngine computes them; '^' is the power operator.
        public object Evaluate(string expression)
        {
            var e = new Expression(expression.Replace("^", "**"), ExpressionOptions.IgnoreCaseAtBuiltInFunctions);
            e.EvaluateParameter += (name, args) =>
            {
                if (Variables.TryGetValue(name, out object value)) args.Result = value;
            };
            object result = e.Evaluate();
            return result is IConvertible c && !(result is string) && !(result is bool)
                ? c.ToDouble(CultureInfo.InvariantCulture) : result;
        }
    }
}
