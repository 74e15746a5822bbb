#region Using directives

using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Average function; a numeric argument is widened to a vector before "Avg" is called on it.
    /// </summary>
    class AvgImplementation : IFunctionImplementation
    {
        #region Public Constructor

        public AvgImplementation()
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
            // Only a single NumericType or VectorDataType argument is accepted.
            if (types.Length == 1)
                if (types[0] == typeof(VectorDataType) ||
                     types[0] == typeof(NumericType))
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
            // Any failure, including an exception thrown inside Avg, becomes a signature mismatch.
            try
            {
                if (args.Length == 1)
                {
                    VectorDataType vector = null;
                    // A scalar is converted to a vector so that Avg is always called on a
                    // VectorDataType.
                    if (args[0] is NumericType)
                    {
                        // NumericType -> VectorDataType
                        NumericType num = (NumericType)args[0];
                        vector = num.ToVectorData();
                    }
                    else
                        vector = (VectorDataType)args[0];
                    
                    System.Reflection.MethodInfo mi = vector.GetType().GetMethod("Avg");
                    if (mi != null)
                        return (ScriptDataType) mi.Invoke(vector,null);
                }
            }
            catch (Exception)
            {
            }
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
            // The result is always declared as a vector, even for a numeric argument.
            return typeof(VectorDataType);
        }

        /// <summary>
        /// Get the possible evaluation type.
        /// </summary>
        /// <returns></returns>
        public Type[] GetPossibleTypedEvaluationTypes()
        {
            // Lists only VectorDataType, since that is the only result type this function
            // declares.
            return new Type[] { typeof(VectorDataType) };
        }
        #endregion
    }
}
