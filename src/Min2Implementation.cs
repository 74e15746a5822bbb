using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the 'min2' function used in the expressions parsed in this library.
	/// </summary>
	internal partial class Min2Implementation : IFunctionImplementation
	{
		public Min2Implementation() {
		}

		#region IFunctionImplementation implementation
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
		/// Scalars are returned converted without calling Min2.
		/// </summary>
		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				ScriptDataType arg0;
				
				if (args.Length == 1) {
					
					// For a non-vector argument the converted value is returned directly.
					if (!(args[0] is VectorDataType) ) {
						arg0 = argToVectorData(args[0]);
						return arg0;
					}
					else {
						arg0 = argToVectorData(args[0]);
					}
					
					// Invoke corresponding 'Min2' function of VectorDataType.
					System.Reflection.MethodInfo mi =
						arg0.GetType().GetMethod("Min2", new Type[] { });
					if (mi != null) {
						return (ScriptDataType) mi.Invoke(arg0, null);
					}
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

		/// <summary>
		/// The result is always a scalar.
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
		
		/// <summary>
		/// An ordinal-culture CompareTo picks the smaller string; for equal strings the first is
		/// returned.
		/// </summary>
		public string Min(string value1, string value2)
		{
			if( value1.CompareTo(value2) > 0 )
				return value2;
			else
				return value1;
		}
	}
}
