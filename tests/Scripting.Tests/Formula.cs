/*
 * Test helpers that parse a formula against a fresh pool of the given objects whose parent is a
 * new built-in pool, then evaluate it and unpack the result as a number, a plain value, or one row
 * of a vector as text.
 */
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Scripting;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Scripting.Tests
{
    /// <summary>
    /// Parses and evaluates formulas the way a caller does: a user pool over the built-in pool.
    /// </summary>
    internal static class Formula
    {
        public static IdentifiableScriptObjectPool UserPool(params IdentifiableScriptObject[] objects)
        {
            // Each call builds a new built-in pool, so global variables added or removed since
            // then are seen; the given objects go on the child level, where they come before
            // built-in names.
            IdentifiableScriptObjectPool pool = new IdentifiableScriptObjectPool(IdentifiableScriptObjectPool.CreateBuiltinScriptObjectPool());
            foreach (IdentifiableScriptObject obj in objects)
            {
                pool.Add(obj);
            }
            return pool;
        }

        public static Expression Parse(string text, params IdentifiableScriptObject[] objects)
        {
            return new ExpressionParser().Parse(text, UserPool(objects));
        }

        public static ScriptDataType Eval(string text, params IdentifiableScriptObject[] objects)
        {
            return Parse(text, objects).DoTypedEvaluation();
        }

        public static IQualifiedDouble Number(string text, params IdentifiableScriptObject[] objects)
        {
            // Throws InvalidCastException unless the result is a NumericType.
            return (IQualifiedDouble)((NumericType)Eval(text, objects)).Obj;
        }

        public static double Value(string text, params IdentifiableScriptObject[] objects)
        {
            return Number(text, objects).Value;
        }

        /// <summary>
        /// Elements of vector x of a vector result, each written as its value, "?" after an
        /// invalid one.
        /// </summary>
        public static string Row(ScriptDataType result, int x = 0)
        {
            IVectorDataType vector = (IVectorDataType)result;
            // The element count comes from Dimension, and the indexer takes the element index
            // first and the row second.
            string[] elements = new string[((VectorDataType)result).Dimension];
            for (int y = 0; y < elements.Length; y++)
            {
                elements[y] = vector[y, x].ToString() + (vector[y, x].Validity.Valid ? "" : "?");
            }
            return string.Join(" ", elements);
        }

        public static string Row(string text, params IdentifiableScriptObject[] objects)
        {
            return Row(Eval(text, objects));
        }

        public static Variable Vector(string label, params double[] values)
        {
            return new Variable(label, new VectorDataType(values));
        }

        public static Variable Invalid(string label, double value)
        {
            // The false flag yields an invalid number, which Row then marks with ?.
            return new Variable(label, new NumericType(FullScaleQualifiedDouble.Create(value, false)));
        }
    }
}
