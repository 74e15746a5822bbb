namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    using System;

    /// <summary>
    /// Interface of a function implementation.
    /// </summary>
    public interface IFunctionImplementation
    {
        /// <summary>
        /// Check whether the parameter types are acceptable by function
        /// Evaluation.
        /// </summary>
        /// <param name="types">Runtime parameter types</param>
        void TestEvaluation(Type[] types);

        /// <summary>
        /// Do function evaluation.
        /// </summary>
        /// <param name="args">parameter list</param>
        /// <returns>return values</returns>
        ScriptDataType DoTypedEvaluation(ScriptDataType[] args);

        /// <summary>
        /// Do evaluation and derive the real return value type.
        /// </summary>
        /// <param name="types">runtime parameter types</param>
        /// <returns>runtime return type</returns>
        Type GetTypedEvaluationType(Type[] types);

        /// <summary>
        /// Get the complete list of all return types for this function.
        /// </summary>
        /// <returns>all return types</returns>
        Type[] GetPossibleTypedEvaluationTypes();
    }
}
