/*
 * Implements a script function of one or two arguments, each a numeric or a vector, that yields a
 * vector. TestEvaluation checks the static argument types, and GetTypedEvaluationType reports
 * VectorDataType for every accepted signature. DoTypedEvaluation promotes numerics to vectors and
 * calls a vector method found by name through reflection.
 */
using System;
using System.Reflection;

using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    class RatioImplementation : IFunctionImplementation, IRankable
    {
        // interface -------------
        public void TestEvaluation(Type[] types)
        {
            // 構文チェック。型チェック。不可能であれば例外を投げる
            if (types.Length == 1)
            {
                if (types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType))
                {
                    return;
                }
            }
            else if (types.Length == 2)
            {
                if (types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType))
                {
                    if (types[1] == typeof(VectorDataType) || types[1] == typeof(NumericType))
                    {
                        return;
                    }
                }
            }

            throw new FunctionSignatureMismatchException();
        }
        /// <summary>
        /// Every failure inside the try ends in FunctionSignatureMismatchException: a missing
        /// method, a bad cast, or an exception thrown by the invoked method. A wrong argument count
        /// does too.
        /// </summary>
        public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
        {
            // 引数を受けて計算を実行する。
            // calculation sequence -----
            try
            {
                if (args.Length == 1)
                {
                    VectorDataType value = null;

                    if (args[0] is NumericType)
                    {
                        NumericType dv = (NumericType)args[0];
                        value = dv.ToVectorData();
                    }
                    else
                    {
                        value = (VectorDataType)args[0];
                    }

                    // With one argument, a public method named RatioOneself is looked up on the
                    // vector's runtime type and invoked with a single null argument.
                    MethodInfo methodInfo = value.GetType().GetMethod("RatioOneself");

                    if (methodInfo != null)
                    {
                        ScriptDataType[] parameters = new ScriptDataType[1] { null };
                        return (ScriptDataType)methodInfo.Invoke(value, parameters);
                    }                   
                }
                else if (args.Length == 2)
                {
                    VectorDataType value1 = null;
                    VectorDataType value2 = null;
                   
                    if (args[0] is NumericType)
                    {
                        NumericType dv = (NumericType)args[0];
                        value1 = dv.ToVectorData();
                    }
                    else
                    {
                        value1 = (VectorDataType)args[0];                        
                    }

                    if (args[1] is NumericType)
                    {
                        NumericType dv = (NumericType)args[1];
                        value2 = dv.ToVectorData();
                    }
                    else
                    {
                        value2 = (VectorDataType)args[1];                        
                    }                    

                    // With two arguments, the method named Ratio is invoked on the first vector
                    // with the second vector as its one argument.
                    MethodInfo methodInfo = value2.GetType().GetMethod("Ratio");

                    if (methodInfo != null)
                    {
                        ScriptDataType[] parameters = new ScriptDataType[1] { value2 };
                        return (ScriptDataType)methodInfo.Invoke(value1, parameters);
                    }
                }
            }
            catch (Exception)
            {
            }

            throw new FunctionSignatureMismatchException();
        }
        public Type GetTypedEvaluationType(Type[] types)
        {
            this.TestEvaluation(types);
            return typeof(VectorDataType);
        }
        public Type[] GetPossibleTypedEvaluationTypes()
        {
            return new Type[] { typeof(VectorDataType) };
        }
        /// <summary>
        /// The value here is 1, while the one-argument math functions in these files report 0.
        /// </summary>
        public int Rank
        {
            get { return 1; }
        }
    }
}
