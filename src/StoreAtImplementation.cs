/*
 * Implements a four-argument function that stores into a vector. The first argument is a vector,
 * or a numeric promoted to one, and the other three must be numerics. DoTypedEvaluation calls the
 * vector's public StoreAt method by reflection with those three numerics. The result is typed as
 * VectorDataType.
 */
using System;
using System.Reflection;

using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Unlike most function classes in these files, this one does not implement IRankable.
    /// </summary>
    class StoreAtImplementation : IFunctionImplementation
    {
        // interface -------------
        public void TestEvaluation(Type[] types)
        {
            // 構文チェック。型チェック。不可能であれば例外を投げる
            if (types.Length == 4)
            {
                if (types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType))
                {
                    if (types[1] == typeof(NumericType) && types[2] == typeof(NumericType) && types[3] == typeof(NumericType))
                    {
                        return;
                    }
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
                if (args.Length == 4)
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

                    MethodInfo methodInfo = value.GetType().GetMethod("StoreAt");
                    if (methodInfo != null)
                    {
                        // The array has args.Length - 1 slots, that is three, filled with the
                        // second, third and fourth arguments in order.
                        ScriptDataType[] parameters = new ScriptDataType[args.Length - 1];
                        parameters[0] = args[1];
                        parameters[1] = args[2];
                        parameters[2] = args[3];
                        return (ScriptDataType)methodInfo.Invoke(value, parameters);
                    }
                }
            }
            catch (TargetInvocationException e)
            {
                if (e.InnerException is System.ArgumentOutOfRangeException)
                {
                    throw new FunctionArgumentOutOfRangeException(e.InnerException as System.ArgumentOutOfRangeException);
                }
                else if (e.InnerException is System.ArgumentException)
                {
                    throw new FunctionArgumentException(e.InnerException as System.ArgumentException);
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
    }
}
