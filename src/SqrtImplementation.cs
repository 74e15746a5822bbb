/*
 * Implements the one-argument square-root function for numeric and vector values. TestEvaluation
 * accepts one argument of either type, and GetTypedEvaluationType passes that type through.
 * DoTypedEvaluation invokes the argument's own public parameterless Sqrt method by reflection.
 */
using System;
using System.Reflection;

using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    class SqrtImplementation : IFunctionImplementation, IRankable
    {
        // interface -------------
        public void TestEvaluation(Type[] types)
        {
            // 構文チェック。型チェック。不可能であれば例外を投げる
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
            // 引数を受けて計算を実行する。
            // calculation sequence -----
            try
            { 
                // Any other argument count skips the call and falls to
                // FunctionSignatureMismatchException.
                if (args.Length == 1)
                {
                    MethodInfo methodInfo = args[0].GetType().GetMethod("Sqrt");

                    if (methodInfo != null)
                    {
                        // An exception thrown by Sqrt arrives wrapped by Invoke; the empty catch
                        // swallows it, and it is reported as a signature mismatch.
                        return (ScriptDataType)methodInfo.Invoke(args[0], null);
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
            // The result type equals the argument type, so sqrt of a vector is typed as a vector.
            return types[0];
        }
        public Type[] GetPossibleTypedEvaluationTypes()
        {
            return new Type[] { typeof(NumericType), typeof(VectorDataType) };
        }
        public int Rank
        {
            get { return 0; }
        }
    }
}
