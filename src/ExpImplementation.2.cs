using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the 'exp' function used in the expressions parsed in this library.
	/// </summary>
	internal class ExpImplementation : IFunctionImplementation
	{
		public ExpImplementation() {
		}

		#region IFunctionImplementation implementation
		/// <summary>
		/// Accepts exactly one argument, scalar or vector; a null array also fails.
		/// </summary>
		public void TestEvaluation(Type[] types)
		{
			if (types != null && types.Length == 1) {
				if (types[0] == typeof(NumericType) || types[0] == typeof(VectorDataType)) {
					return;
				}
			}
			throw new FunctionSignatureMismatchException();
		}

		/// <summary>
		/// Calls the argument type's parameterless Exp method by reflection; every exception
		/// becomes a signature mismatch.
		/// </summary>
		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				if (args.Length == 1) {
					// Invoke corresponding 'Exp' function of the argument's type.
					System.Reflection.MethodInfo mi =
						args[0].GetType().GetMethod("Exp");
					if (mi != null) {

						return (ScriptDataType) mi.Invoke(args[0], null);
					}
					
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

		/// <summary>
		/// The result has the same type as the argument.
		/// </summary>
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
	}

}
