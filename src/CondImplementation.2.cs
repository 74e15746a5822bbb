using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the 'cond' function used in the expressions parsed in this library.
	/// </summary>
	internal class CondImplementation : IFunctionImplementation
	{
		public CondImplementation() {
		}

		#region IFunctionImplementation implementation
		/// <summary>
		/// The condition and both branches may each be scalar or vector.
		/// </summary>
		public void TestEvaluation(Type[] types)
		{
			if (types != null && types.Length == 3) {
				if (types[0] == typeof(NumericType) || types[0] == typeof(VectorDataType)) {
					if (types[1] == typeof(NumericType) || types[1] == typeof(VectorDataType)) {
						if (types[2] == typeof(NumericType) || types[2] == typeof(VectorDataType)) {
							return;
						}
					}
				}
			}
			throw new FunctionSignatureMismatchException();
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				if (args.Length == 3) {
					// If any argument is a vector, the scalar branches are widened to the first
					// vector's first-dimension size, and all three must then share dimensions.
					if (args[0] is VectorDataType || 
						args[1] is VectorDataType ||
						args[2] is VectorDataType) {
						
						VectorDataType container = null;
						NumericType asvalueToVector;
						
						// The first vector found, tried in argument order, sets the target size.
						if (args[0] is VectorDataType) {
							container = (VectorDataType) args[0];
						}
						else if (args[1] is VectorDataType) {
							container = (VectorDataType) args[1];
						}
						else if (args[2] is VectorDataType) {
							container = (VectorDataType) args[2];
						}
						// The caller's args array is overwritten with the widened branches.
						if (args[1] is NumericType) {
							asvalueToVector = (NumericType) args[1];
							args[1] = asvalueToVector.ToVectorData(container.DimensionSize1);
						}
						if (args[2] is NumericType) {
							asvalueToVector = (NumericType) args[2];
							args[2] = asvalueToVector.ToVectorData(container.DimensionSize1);
						}
						// A scalar condition is not widened here, so when a branch is a vector
						// this check meets a scalar condition.
						VectorDataType.CheckSameDimensions(container, args[0]);
						VectorDataType.CheckSameDimensions(container, args[1]);
						VectorDataType.CheckSameDimensions(container, args[2]);
					}
					
					// Invoke corresponding 'Cond' function of the first argument's type.
					System.Reflection.MethodInfo mi =
						args[0].GetType().GetMethod("Cond",
							new Type[] { args[1].GetType(), args[2].GetType() } );
					if (mi != null) {
						return (ScriptDataType) mi.Invoke(args[0], new ScriptDataType[] { args[1], args[2] });
					}
					
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);
			
			// The result type depends only on the branches; a vector condition with scalar
			// branches still reports a scalar here.
			if (types[1] == typeof(NumericType) && types[2] == typeof(NumericType)) {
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
