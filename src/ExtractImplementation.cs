using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the 'Extract' function used in the expressions parsed in this library.
	/// </summary>
	internal class ExtractImplementation : IFunctionImplementation
	{
		public ExtractImplementation() {
		}

		#region IFunctionImplementation implementation
		/// <summary>
		/// The source is a scalar or a vector; the second argument must be a scalar.
		/// </summary>
		public void TestEvaluation(Type[] types)
		{
			if (types != null && types.Length == 2) {
				if (types[0] == typeof(NumericType) || types[0] == typeof(VectorDataType)) {
					if (types[1] == typeof(NumericType)) {
						return;
					}
				}
			}
			throw new FunctionSignatureMismatchException();
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				if (args.Length == 2) {
					VectorDataType vector = null;
					
					// Numeric is casted to VectorData with constant value
					// to degenerate to get elements at first(only one) dimension.
					if (args[0] is NumericType) {
						NumericType value = (NumericType) args[0];
						vector = value.ToVectorData();
					} else {
						vector = (VectorDataType) args[0];
					}
					
					// Invoke corresponding 'extract' function of VectorDataType.
					System.Reflection.MethodInfo mi =
						vector.GetType().GetMethod("Extract");
					if (mi != null) {
						// Only the second argument is passed on; with the two-argument check
						// above, args2 always has one slot.
						ScriptDataType[] args2 = new ScriptDataType[args.Length - 1];
						args2[0] = args[1];
						return (ScriptDataType) mi.Invoke(vector, args2);
					}
					
				}
			} catch (System.Reflection.TargetInvocationException e) {
				// An index outside 1..Count reaches the caller as the ArgumentOutOfRangeException itself.
				if (e.InnerException is ArgumentOutOfRangeException) {
					throw new FunctionArgumentOutOfRangeException(e.InnerException as ArgumentOutOfRangeException);
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

		/// <summary>
		/// The result is always a vector, even from a scalar source.
		/// </summary>
		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);
			return typeof(VectorDataType);
		}

		public Type[] GetPossibleTypedEvaluationTypes()
		{
			Type[] types = new Type[] { typeof(VectorDataType), typeof(NumericType) };
			return types;
		}
		#endregion IFunctionImplementation implementation
	}

}
