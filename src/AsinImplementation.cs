#region Using directives

using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Function implementation that forwards to a public parameterless "Asin" method on the
    /// argument's runtime type.
    /// </summary>
    class AsinImplementation : IFunctionImplementation, IRankable 
    {
        #region Public Constructor

        public AsinImplementation()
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
                if (types[0] == typeof(NumericType) ||
                    types[0] == typeof(VectorDataType))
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
            // Any failure, including an exception thrown inside Asin, becomes a signature
            // mismatch.
            try
            {
                if (args.Length == 1)
                {
                    System.Reflection.MethodInfo mi = args[0].GetType().GetMethod("Asin");
                    if (mi != null)
                        return (ScriptDataType) mi.Invoke(args[0],null);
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

            // The result has the same type as the argument.
            return types[0];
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

        public int Rank
        {
            get { return 0; }
        }

        #endregion

    }
}
