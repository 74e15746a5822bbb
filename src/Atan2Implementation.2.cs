using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the 'atan2' function used in the expressions parsed in this library.
	/// </summary>
	internal class Atan2Implementation : IFunctionImplementation
	{
		public Atan2Implementation() {
		}

		#region IFunctionImplementation implementation
		/// <summary>
		/// Both arguments must be scalar or vector, in any mix.
		/// </summary>
		public void TestEvaluation(Type[] types)
		{
			if (types != null && types.Length == 2) {
				if ((types[0] == typeof(NumericType) || types[0] == typeof(VectorDataType)) &&
					(types[1] == typeof(NumericType) || types[1] == typeof(VectorDataType))) {
						return;
				}
			}
			throw new FunctionSignatureMismatchException();
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				if (args.Length == 2) {
					// When one argument is a vector and the other is not, the scalar is widened
					// first so that a vector-by-vector Atan overload matches.
					ScriptDataType arg0, arg1;
					
					if (args[0] is VectorDataType && !(args[1] is VectorDataType)) {
						arg0 = args[0];
						arg1 = ((NumericType) args[1]).ToVectorData();
					} else if (!(args[0] is VectorDataType) && (args[1] is VectorDataType)) {
						arg0 = ((NumericType) args[0]).ToVectorData();
						arg1 = args[1];
					} else {
						arg0 = args[0];
						arg1 = args[1];
					}
					
					// Invoke corresponding 'Atan' function of the first argument's type.
					System.Reflection.MethodInfo mi =
						arg0.GetType().GetMethod("Atan", new Type[] { arg1.GetType() });
					if (mi != null) {
						return (ScriptDataType) mi.Invoke(arg0, new ScriptDataType[] { arg1 });
					}
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);

			// The result is a scalar only when both inputs are scalars; any vector input gives a
			// vector.
			if (types[0] == typeof(NumericType) && types[1] == typeof(NumericType)) {
				return typeof(NumericType);
			} else {
				return typeof(VectorDataType);
			}
		}

		public Type[] GetPossibleTypedEvaluationTypes()
		{
			Type[] types = new Type[] { typeof(NumericType), typeof(VectorDataType) };
			return types;
		}
		
		#endregion IFunctionImplementation implementation
	}

}
