/*
 * Provides the script exponential function for a single NumericType or VectorDataType argument by
 * calling the argument's own public Exp method through reflection. The result type equals the
 * argument type. TestEvaluation gates the types, while DoTypedEvaluation relies only on the method
 * existing on the value.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using System.Reflection;

namespace Agilent.BELDEREX.Scripting
{
    internal class ExpImplementation : IFunctionImplementation, IRankable
    {
        public ExpImplementation()
        {
        }

        public void TestEvaluation(Type[] types)
        {
            if (types.Length == 1)
            {
                if (types[0] == typeof(NumericType) || types[0] == typeof(VectorDataType))
                {
                    return;
                }
            }

            throw new FunctionSignatureMismatchException();
        }

        public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
        {
            try
            {
                if (args.Length == 1)
                {
                    // A missing or overloaded Exp, a wrong argument count, or an exception thrown
                    // inside Exp is caught below and reported as
                    // FunctionSignatureMismatchException.
                    MethodInfo mi = args[0].GetType().GetMethod("Exp");
                    if (mi != null)
                    {
                        return (ScriptDataType)mi.Invoke(args[0], null);
                    }
                }
            }
            catch (Exception )
            {
            }
            throw new FunctionSignatureMismatchException();
        }

        public Type GetTypedEvaluationType(Type[] types)
        {
            TestEvaluation(types);
            // Exp keeps the kind of its input: NumericType in gives NumericType, and
            // VectorDataType gives VectorDataType.
            return types[0];
        }

        public Type[] GetPossibleTypedEvaluationTypes()
        {
            Type[] possibleTypes = new Type[] { typeof(NumericType), typeof(VectorDataType) };
            return possibleTypes;
        }

        #region IRankable Members

        public int Rank
        {
            get
            {
                return 0;
            }
        }

        #endregion
    }
}
