using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the 'avg' function used in the expressions parsed in this library.
	/// </summary>
	internal class AvgImplementation : IFunctionImplementation
	{
		public AvgImplementation() {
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
		/// Calls the argument type's parameterless Avg method by reflection; every exception
		/// becomes a signature mismatch.
		/// </summary>
		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				if (args.Length == 1) {
					// Invoke corresponding 'Avg' function of the argument's type.
					System.Reflection.MethodInfo mi =
						args[0].GetType().GetMethod("Avg");
					if (mi != null) {

						return (ScriptDataType) mi.Invoke(args[0], null);
					}
					
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

		/// <summary>
		/// The result is always a scalar, even for a vector argument.
		/// </summary>
		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);
			return typeof(NumericType);
		}

		public Type[] GetPossibleTypedEvaluationTypes()
		{
			Type[] types = new Type[] { typeof(NumericType), typeof(VectorDataType) };
			return types;
		}
		
		#endregion IFunctionImplementation implementation
	}

}
