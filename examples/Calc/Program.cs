/*
 * Evaluates the formula in the first argument and prints its typed result, with exit code 0 on
 * success, 1 on a caught error and 2 without arguments. Main fills a pool with the built-in
 * objects plus one Variable for each name=value argument, using ToValue to turn each value text
 * into a script value. It then parses the formula against that pool and passes the result to
 * Print, which writes one line for each vector.
 */
using System;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.Scripting;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Calc
{
    /// <summary>
    /// Evaluates one formula: Calc "expression" [name=value ...]. A value is a number (2, 1.5m),
    /// a text in double quotes, or numbers separated by commas (a vector).
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Calc \"expression\" [name=value ...]");
                return 2;
            }
            try
            {
                IdentifiableScriptObjectPool pool = new IdentifiableScriptObjectPool(IdentifiableScriptObjectPool.CreateBuiltinScriptObjectPool());
                for (int i = 1; i < args.Length; i++)
                {
                    // An argument without '=' gives -1 here, so Substring(0, -1) throws
                    // ArgumentOutOfRangeException; the ArgumentException filter catches it, and
                    // Main returns 1.
                    int equal = args[i].IndexOf('=');
                    pool.Add(new Variable(args[i].Substring(0, equal), ToValue(args[i].Substring(equal + 1))));
                }
                Expression expression = new ExpressionParser().Parse(args[0], pool);
                Print(expression.DoTypedEvaluation());
                return 0;
            }
            catch (Exception ex) when (ex is NlsException || ex is FormatException || ex is ArgumentException)
            {
                Console.Error.WriteLine(ex.GetType().Name + ": " + ex.Message);
                return 1;
            }
        }

        static ScriptDataType ToValue(string text)
        {
            // Quotes are checked before commas, so "a,b" stays one text and is not split into a
            // vector; a lone " is too short and goes on to number parsing, which throws
            // FormatException.
            if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
            {
                return new StringType(text.Substring(1, text.Length - 2));
            }
            if (text.Contains(","))
            {
                string[] parts = text.Split(',');
                double[] values = new double[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    // Each piece goes through the prefix reader, so 1,2k gives 1 and 2000, and an
                    // empty piece, as in 1,,2, throws FormatException.
                    values[i] = UnitPrefixConverter.ConvertToDouble(parts[i].Trim());
                }
                return new VectorDataType(values);
            }
            return new NumericType(UnitPrefixConverter.ConvertToDouble(text));
        }

        static void Print(ScriptDataType result)
        {
            if (result is NumericType)
            {
                Console.WriteLine(Element((IQualifiedDouble)result.Obj));
            }
            else if (result is VectorDataType)
            {
                VectorDataType vector = (VectorDataType)result;
                for (int x = 0; x < vector.Count; x++)
                {
                    string[] elements = new string[vector.Dimension];
                    for (int y = 0; y < vector.Dimension; y++)
                    {
                        // The indexer gives element y of vector x, so each printed line holds one
                        // whole vector: two vectors of three elements print as two lines of three
                        // values.
                        elements[y] = Element(((IVectorDataType)vector)[y, x]);
                    }
                    Console.WriteLine(string.Join(", ", elements));
                }
            }
            else
            {
                Console.WriteLine(result.ToString());
            }
        }

        static string Element(IQualifiedDouble value)
        {
            return value.ToString() + (value.Validity.Valid ? "" : " invalid");
        }
    }
}
