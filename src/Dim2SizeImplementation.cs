/*
 * Provides a script function that reads a size from a VectorDataType by calling its public
 * Dim2Size method through reflection, returning the result as a NumericType. Only a single
 * VectorDataType argument passes the type check; NumericType is not accepted.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using System.Reflection;

namespace Agilent.BELDEREX.Scripting
{
    internal class Dim2SizeImplementation : IFunctionImplementation
    {
        public Dim2SizeImplementation()
        {
        }

        public void TestEvaluation(Type[] types)
        {
            if (types.Length == 1 && types[0] == typeof(VectorDataType))
            {
                return;
            }

            throw new FunctionSignatureMismatchException();
        }

        public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
        {
            try
            {
                if (args.Length == 1)
                {
                    // If Dim2Size cannot be found or throws when run, the failure is caught and
                    // reported as FunctionSignatureMismatchException.
                    MethodInfo mi = args[0].GetType().GetMethod("Dim2Size");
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
            return typeof(NumericType);
        }

        public Type[] GetPossibleTypedEvaluationTypes()
        {
            Type[] possibleTypes = new Type[] { typeof(NumericType) };
            return possibleTypes;
        }
    }
}
