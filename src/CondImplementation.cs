/*
 * Implements a four-argument script function over NumericType and VectorDataType values by calling
 * a public Cond method on the first argument through reflection. TestEvaluation and
 * GetTypedEvaluationType check argument types before evaluation, while DoTypedEvaluation works on
 * the actual values. When any argument is a vector, each numeric argument is first turned into a
 * vector, so Cond always receives four values of one kind. Any failure during evaluation surfaces
 * as FunctionSignatureMismatchException.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using System.Reflection;

namespace Agilent.BELDEREX.Scripting
{
    internal class CondImplementation : IFunctionImplementation
    {
        public CondImplementation()
        {
        }

        public void TestEvaluation(Type[] types)
        {
            // Accepts exactly four types, each exactly NumericType or VectorDataType; any other
            // count or type, including a subclass of either, throws.
            if (
                types.Length == 4
                && (types[0] == typeof(NumericType) || types[0] == typeof(VectorDataType))
                && (types[1] == typeof(NumericType) || types[1] == typeof(VectorDataType))
                && (types[2] == typeof(NumericType) || types[2] == typeof(VectorDataType))
                && (types[3] == typeof(NumericType) || types[3] == typeof(VectorDataType))
                )
            {
                return;
            }

            throw new FunctionSignatureMismatchException();
        }

        public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
        {
            try
            {
                if (args.Length == 4)
                {
                    //convert NumericType to VectorDataType if needed
                    ScriptDataType arg0, arg1, arg2, arg3;
                    // Mixed inputs are promoted; for example (Numeric, Vector, Numeric, Numeric)
                    // becomes four vectors, so Cond is looked up and run on a VectorDataType.
                    if (args[0] is VectorDataType || args[1] is VectorDataType || args[2] is VectorDataType || args[3] is VectorDataType)
                    {
                        if (args[0] is NumericType)
                        {
                            arg0 = ((NumericType)args[0]).ToVectorData();
                        }
                        else { arg0 = args[0]; }
                        if (args[1] is NumericType)
                        {
                            arg1 = ((NumericType)args[1]).ToVectorData();
                        }
                        else { arg1 = args[1]; }
                        if (args[2] is NumericType)
                        {
                            arg2 = ((NumericType)args[2]).ToVectorData();
                        }
                        else { arg2 = args[2]; }
                        if (args[3] is NumericType)
                        {
                            arg3 = ((NumericType)args[3]).ToVectorData();
                        }
                        else { arg3 = args[3]; }
                    }
                    else
                    {
                        arg0 = args[0];
                        arg1 = args[1];
                        arg2 = args[2];
                        arg3 = args[3];
                    }
                    // The method is found by name on the runtime type of the first argument; if no
                    // public Cond exists, or GetMethod throws because it is overloaded, control
                    // falls through to the mismatch exception.
                    MethodInfo mi = arg0.GetType().GetMethod("Cond");
                    if (mi != null)
                    {
                        // Holds the three remaining arguments, which Invoke passes to Cond called
                        // on arg0.
                        ScriptDataType[] newArgs = new ScriptDataType[args.Length - 1];
                        newArgs[0] = arg1;
                        newArgs[1] = arg2;
                        newArgs[2] = arg3;
                        return (ScriptDataType)mi.Invoke(arg0, newArgs);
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
            // The result is a vector when any argument is one, matching the promotion in
            // DoTypedEvaluation; four NumericType inputs give NumericType.
            if (types[0] == typeof(VectorDataType) || types[1] == typeof(VectorDataType) || types[2] == typeof(VectorDataType) || types[3] == typeof(VectorDataType))
            {
                return typeof(VectorDataType);
            }
            return typeof(NumericType);
        }

        public Type[] GetPossibleTypedEvaluationTypes()
        {
            Type[] possibleTypes = new Type[]{typeof(NumericType), typeof(VectorDataType)};
            return possibleTypes;
        }
    }
}
