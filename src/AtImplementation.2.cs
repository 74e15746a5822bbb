using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the 'at' function used in the expressions parsed in this library.
	/// </summary>
	internal class AtImplementation : IFunctionImplementation
	{
		public AtImplementation() {
		}

		#region IFunctionImplementation implementation
		/// <summary>
		/// The first argument is a scalar or a vector; the second is an index, a range or a name
		/// string.
		/// </summary>
		public void TestEvaluation(Type[] types)
		{
			if (types != null && types.Length == 2) {
				if (types[0] == typeof(NumericType) || types[0] == typeof(VectorDataType)) {
					if (types[1] == typeof(NumericType) || 
						types[1] == typeof(NumericRangeDataType) ||
						types[1] == typeof(StringDataType)) {
						
						return;
					}
				}
			}
			throw new FunctionSignatureMismatchException();
		}

		/// <summary>
		/// The 'at' overload is chosen by the runtime type of the second argument, so a receiver
		/// lacking that overload ends in a signature mismatch.
		/// </summary>
		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				if (args.Length == 2) {
					// Invoke corresponding 'at' function of the argument's type.
					System.Reflection.MethodInfo mi =
						args[0].GetType().GetMethod("at", new Type[] { args[1].GetType() });
					if (mi != null) {
						return (ScriptDataType) mi.Invoke(args[0], new object[] { args[1] });
					}
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);
			
			// A scalar receiver always yields a vector whatever the selector, so this test must
			// stay ahead of the selector tests.
			if (types[0] == typeof(NumericType)) {
				// vector = Numeric[n] --> load scalar, then convert to VectorData
				return typeof(VectorDataType);

			} else if (types[1] == typeof(NumericRangeDataType)) {
				// vector = Vector[nn:mm] --> extract part of the vector
				return typeof(VectorDataType);

			} else if (types[1] == typeof(StringDataType)) {
				// scalar = Vector{xxxx} --> extract from FrameRecordData by the specified name
				return typeof(NumericType);

			} else {	// types[1] == NumericType
				// scalar = Vector[n] --> extract one element from vector
				return typeof(NumericType);
			}
		}

		/// <summary>
		/// This list omits StringDataType, though the checks above accept a string selector.
		/// </summary>
		public Type[] GetPossibleTypedEvaluationTypes()
		{
			Type[] types = new Type[] { typeof(NumericType), typeof(VectorDataType), typeof(NumericRangeDataType) };
			return types;
		}

		#endregion IFunctionImplementation implementation
	}

}
