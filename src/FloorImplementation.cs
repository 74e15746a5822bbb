/*
 * Backs the floor function for a single number or vector argument, returning a value of the same
 * type as its argument.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the 'floor' function used in the expressions parsed in this library.
	/// </summary>
	internal class FloorImplementation : IFunctionImplementation, IRankable
	{
		public FloorImplementation() {
		}

		#region IFunctionImplementation implementation
		public void TestEvaluation(Type[] types)
		{
			if (types.Length == 1) {
				if (types[0] == typeof(NumericType) || types[0] == typeof(VectorDataType)) {
					return;
				}
			}
			throw new FunctionSignatureMismatchException();
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				if (args.Length == 1) {
					// Invoke corresponding 'Floor' function of the argument's type.
					System.Reflection.MethodInfo mi =
						args[0].GetType().GetMethod("Floor");
					if (mi != null) {
						return (ScriptDataType) mi.Invoke(args[0], null);
					}
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);
			return types[0];
		}

		public Type[] GetPossibleTypedEvaluationTypes()
		{
			Type[] types = new Type[] { typeof(NumericType), typeof(VectorDataType) };
			return types;
		}
		#endregion IFunctionImplementation implementation

		#region IRankable implementation
		public int Rank
		{
			// Rank 0, so a FunctionExpression calling floor takes its rank from its highest
			// argument rank alone.
			get { return 0; }
		}
		#endregion IRankable implementation
	}

}
