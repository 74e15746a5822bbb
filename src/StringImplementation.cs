/*
 * Implements a one-argument conversion to text for numeric, descriptor and string values.
 * TestEvaluation checks the static type. DoTypedEvaluation repeats the check on the runtime value,
 * invokes the value's own ToString by reflection, and wraps the text in a new StringType.
 */
using System;
using System.Reflection;

using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    class StringImplementation : IFunctionImplementation, IRankable
    {
        // interface -------------
        public void TestEvaluation(Type[] types)
        {
            // 構文チェック。型チェック。不可能であれば例外を投げる
            if (types.Length == 1)
            {
                if (types[0] == typeof(NumericType) ||
                    types[0] == typeof(DescriptorType) ||
                    types[0] == typeof(StringType))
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
                if (args.Length == 1)
                {
                    // The check is repeated because evaluation receives values rather than the
                    // types TestEvaluation saw. Any other value falls through to
                    // FunctionSignatureMismatchException.
                    if (args[0] is NumericType || args[0] is DescriptorType || args[0] is StringType)
                    {
                        // If the name matches several public overloads, GetMethod throws, and the
                        // catch below turns that into FunctionSignatureMismatchException.
                        MethodInfo methodInfo = args[0].GetType().GetMethod("ToString");

                        if (methodInfo != null)
                        {
                            return new StringType((string)methodInfo.Invoke(args[0], null));
                        }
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
