/*
 * Implements the script function At. It takes a numeric or vector value plus one or two numeric
 * arguments and passes them to an At method on a vector. TestEvaluation guards the argument types.
 * GetTypedEvaluationType derives the result type from the argument count. DoTypedEvaluation does
 * the work by reflection and turns every internal failure into FunctionSignatureMismatchException.
 */
#region Using directives

using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    class AtImplementation : IFunctionImplementation
    {
        #region Public Constructor

        public AtImplementation()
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
            // Two-argument form: the first argument is numeric or vector, and the second must be
            // numeric.
            if (types.Length == 2)
                if (types[0] == typeof(NumericType) ||
                    types[0] == typeof(VectorDataType)) 
                    if (types[1] == typeof(NumericType))
                        return;
            // Three-argument form: the same first argument followed by two numerics; any other
            // count or type combination falls through to the throw.
            if (types.Length == 3)
                if (types[0] == typeof(NumericType) ||
                    types[0] == typeof(VectorDataType)) 
                    if (types[1] == typeof(NumericType) && types[2] == typeof(NumericType))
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
                if (args.Length == 2 || args.Length == 3)
                {
                    VectorDataType vector;
                    // A numeric first argument is widened with ToVectorData, so the At lookup
                    // always runs against a vector.
                    if (args[0] is VectorDataType)
                        vector = (VectorDataType)args[0];
                    else
                    {
                        // NumericType -> VectorDataType
                        NumericType num = (NumericType) args[0];
                        vector = num.ToVectorData();
                    }
                    // Holds the runtime types of the trailing arguments so GetMethod picks the At
                    // overload that matches them; for At(v, 3) this is one entry, NumericType, and
                    // for At(v, 1, 5) it is two NumericType entries.
                    Type[] arglist = new Type[args.Length - 1];
                    arglist[0] = args[1].GetType();
                    if (args.Length == 3) 
                        arglist[1] = args[2].GetType();
                    System.Reflection.MethodInfo mi = vector.GetType().GetMethod("At", arglist);
                    if (mi != null)
                    {
                        // These are the values passed to Invoke, in the same order as the types
                        // used for the lookup, with the vector as the instance.
                        ScriptDataType[] param = new ScriptDataType[args.Length - 1];
                        param[0] = args[1];
                        if (args.Length == 3)
                            param[1] = args[2];
                        return (ScriptDataType) mi.Invoke(vector,param);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when the count is not 2 or 3, when no matching At overload exists, or when
            // any step above threw, such as a failed cast or an exception inside At that Invoke
            // wraps; all of these become the same mismatch exception.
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
            // Two arguments are reported as giving a vector and three as giving a number;
            // TestEvaluation has already rejected every other count.
            if (types.Length == 2)
                return typeof(VectorDataType);
            else
                return typeof(NumericType);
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
    }
}
