/*
 * Provides a script difference function in two forms, both working on vectors. With one argument
 * it calls DiffOneself on that value; with two it calls Diff on the first, passing the second as
 * the argument. NumericType arguments are converted with ToVectorData before either call, so the
 * declared result is always VectorDataType. Methods are found by name through reflection, and any
 * failure ends in FunctionSignatureMismatchException.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using System.Reflection;

namespace Agilent.BELDEREX.Scripting
{
    internal class DiffImplementation : IFunctionImplementation, IRankable
    {
        public DiffImplementation()
        {
        }

        public void TestEvaluation(Type[] types)
        {
            // One or two arguments are allowed, each NumericType or VectorDataType; zero, or three
            // or more, throw.
            if (types.Length == 1 && (types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType)))
            {
                return;
            }
            if (types.Length == 2 && (types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType))
                && (types[1] == typeof(VectorDataType) || types[1] == typeof(NumericType)))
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
                    VectorDataType arg = null;
                    if (args[0] is NumericType)
                    {
                        NumericType arg0 = (NumericType)args[0];
                        arg = arg0.ToVectorData();
                    }
                    else
                    {
                        arg = (VectorDataType)args[0];
                    }
                    MethodInfo mi = arg.GetType().GetMethod("DiffOneself");
                    if (mi != null)
                    {
                        // DiffOneself is invoked with a parameter array holding a single null
                        // argument.
                        ScriptDataType[] newargs = new ScriptDataType[] {null};
                        return (ScriptDataType)mi.Invoke(arg, newargs);
                    }
                }
                else if (args.Length == 2)
                {
                    VectorDataType arg0 = null;
                    VectorDataType arg1 = null;
                    // Each operand is converted separately, so Numeric with Vector, Vector with
                    // Numeric, and two Numerics all reach Diff as two vectors.
                    if (args[0] is NumericType)
                    {
                        NumericType t = (NumericType)args[0];
                        arg0 = t.ToVectorData();
                    }
                    else
                    {
                        arg0 = (VectorDataType)args[0];
                    }
                    if (args[1] is NumericType)
                    {
                        NumericType t = (NumericType)args[1];
                        arg1 = t.ToVectorData();
                    }
                    else
                    {
                        arg1 = (VectorDataType)args[1];
                    }

                    // The result is arg0.Diff(arg1): the method is looked up by name on arg1's
                    // runtime type but invoked on arg0, with arg1 as its only argument.
                    MethodInfo mi = arg1.GetType().GetMethod("Diff");
                    if (mi != null)
                    {
                        ScriptDataType[] newargs = new ScriptDataType[] { arg1 };
                        return (ScriptDataType)mi.Invoke(arg0, newargs);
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
            // Both the one- and two-argument forms report VectorDataType, even when every input is
            // NumericType.
            return typeof(VectorDataType);
        }

        public Type[] GetPossibleTypedEvaluationTypes()
        {
            Type[] possibleTypes = new Type[] { typeof(VectorDataType) };
            return possibleTypes;
        }

        #region IRankable Members

        public int Rank
        {
            get
            {
                return 1;
            }
        }

        #endregion
    }
}
