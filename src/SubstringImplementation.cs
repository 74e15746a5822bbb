/*
 * Implements a three-argument substring function: a StringType, then a numeric start index and a
 * numeric length. TestEvaluation accepts only that exact signature. DoTypedEvaluation invokes the
 * string value's public Substring method by reflection with the two numerics, and the result is
 * typed as StringType.
 */
using System;
using System.Reflection;

using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    class SubstringImplementation : IFunctionImplementation, IRankable
    {
        // interface -------------
        public void TestEvaluation(Type[] types)
        {
            // 構文チェック。型チェック。不可能であれば例外を投げる
            // VectorDataTypeはStringTypeの性質を持つ特殊なオペランドであるが、StringTypeの機能では扱えない。
            if (types.Length == 3)
            {
                if (types[0] == typeof(StringType) &&
                    types[1] == typeof(NumericType) && types[2] == typeof(NumericType))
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
                if (args.Length == 3)
                {
                    MethodInfo methodInfo = args[0].GetType().GetMethod("Substring");

                    if (methodInfo != null)
                    {
                        // The two numerics are copied in script order, start index then length,
                        // into a two-slot array.
                        ScriptDataType[] parameters = new ScriptDataType[args.Length - 1];
                        parameters[0] = args[1];
                        parameters[1] = args[2];
                        // StringType.Substring catches its own failures and returns empty text. An
                        // out-of-range request therefore gives an empty string here, not
                        // FunctionSignatureMismatchException.
                        return (ScriptDataType)methodInfo.Invoke(args[0], parameters);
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
            return typeof(StringType);
        }
        public Type[] GetPossibleTypedEvaluationTypes()
        {
            return new Type[] { typeof(StringType) };
        }
        public int Rank
        {
            get { return 0; }
        }
    }
}
