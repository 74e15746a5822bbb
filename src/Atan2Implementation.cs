/*
 * Implements the two-argument script function Atan2 over numbers and vectors. When either operand
 * is a vector, the numeric one is first widened to a vector. The Atan2 method found on the first
 * operand's runtime type is then invoked with the second operand. GetTypedEvaluationType mirrors
 * that rule: two numerics give a number, and any pair involving a vector gives a vector.
 */
#region Using directives

using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    class Atan2Implementation : IFunctionImplementation, IRankable 
    {
        #region Public Constructor

        public Atan2Implementation()
        {
        }

        #endregion

        #region IFunctionImplementation members

        /// <summary>
        /// Check if the evaluation function with the types given 
        /// by the parameter can be called.
        /// </summary>
        /// <param name="types">types to check</param>
        public void TestEvaluation(Type[] types)
        {
            // There must be exactly two operands, and each must be numeric or vector.
            if (types.Length == 2)
                if ((types[0] == typeof(VectorDataType)||types[0] == typeof(NumericType))&&
                    (types[1] == typeof(VectorDataType) || types[1] == typeof(NumericType)))
                    return;

            throw new FunctionSignatureMismatchException();
        }

        /// <summary>
        /// Do the evaluation and return typed object.
        /// </summary>
        /// <param name="args">arguments</param>
        /// <returns>evaluation result</returns>
        public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
        {
            try
            {
                if (args.Length == 2)
                {
                    ScriptDataType vector1, vector2;
                    // Mixed operands are made alike, so Atan2 is then called vector with vector;
                    // two numerics are left as they are.
                    if ((args[0] is VectorDataType) || (args[1] is VectorDataType))   // NumericType -> VectorDataType
                    {
                        if (args[0] is NumericType)
                            vector1 = ((NumericType)args[0]).ToVectorData();
                        else
                            vector1 = args[0];
                        if (args[1] is NumericType)
                            vector2 = ((NumericType)args[1]).ToVectorData();
                        else
                            vector2 = args[1];
                    }
                    else
                    {
                        vector1 = args[0];
                        vector2 = args[1];
                    }

                    // The lookup is by name only, so if the type has more than one public Atan2,
                    // GetMethod throws AmbiguousMatchException, which the catch below turns into a
                    // signature mismatch.
                    System.Reflection.MethodInfo mi = vector1.GetType().GetMethod("Atan2");
                    if (mi != null)
                    {
                        // Sized args.Length - 1, which is 1 here: the second operand is the only
                        // parameter, because the first operand is the instance.
                        ScriptDataType[] arglist = new ScriptDataType[args.Length - 1];
                        arglist[0] = vector2;                  
                        return (ScriptDataType)mi.Invoke(vector1, arglist);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached on a wrong argument count, a missing Atan2 method, or any exception above,
            // including one thrown inside Atan2 and wrapped by Invoke.
            throw new FunctionSignatureMismatchException();
        }

        /// <summary>
        /// Get the return type of the evaluation after TestEvaluation is done.
        /// </summary>
        /// <param name="types">types of the arguments</param>
        /// <returns>evaluation result</returns>
        public Type GetTypedEvaluationType(Type[] types)
        {
            TestEvaluation(types);

            // Example: (NumericType, NumericType) yields NumericType, while (NumericType,
            // VectorDataType) yields VectorDataType, which matches the widening done in
            // DoTypedEvaluation.
            if (types[0] == typeof(NumericType) && types[1] == typeof(NumericType))
                return typeof(NumericType);
            else
                return typeof(VectorDataType);
        }

        /// <summary>
        /// Get the possible evaluation type.
        /// </summary>
        /// <returns></returns>
        public Type[] GetPossibleTypedEvaluationTypes()
        {
            return new Type[] { typeof(NumericType), typeof(VectorDataType) };
        }

        #endregion

        #region IRankable Members

        /// <summary>
        /// Fixed at 0 for every call.
        /// </summary>
        public int Rank
        {
            get { return 0; }
        }

        #endregion

    }
}
