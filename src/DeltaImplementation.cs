/*
 * Provides a one-argument script function that always works on a vector. A NumericType argument is
 * converted with ToVectorData, and then the public Delta method of the resulting VectorDataType is
 * called through reflection. The declared result type is VectorDataType for either input type, and
 * the rank is reported as 1.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using System.Reflection;

namespace Agilent.BELDEREX.Scripting
{
    internal class DeltaImplementation : IFunctionImplementation, IRankable
    {
        public DeltaImplementation()
        {
        }

        public void TestEvaluation(Type[] types)
        {
            if (types.Length == 1)
            {
                if (types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType))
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
                    VectorDataType arg = null;
                    // Numbers are promoted to vectors first, so Delta is only ever called on a
                    // VectorDataType.
                    if (args[0] is NumericType)
                    {
                        NumericType arg0 = (NumericType)args[0];
                        arg = arg0.ToVectorData();
                    }
                    else
                    {
                        // An argument of any other type makes this cast throw, and the catch below
                        // turns that into FunctionSignatureMismatchException.
                        arg = (VectorDataType)args[0];
                    }
                    MethodInfo mi = arg.GetType().GetMethod("Delta");
                    if (mi != null)
                    {
                        return (ScriptDataType)mi.Invoke(arg, null);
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
            // Even a NumericType argument yields VectorDataType, because evaluation converts it to
            // a vector before calling Delta.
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
