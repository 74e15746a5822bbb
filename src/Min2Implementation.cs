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
		/// The argument is widened to a vector before MinAndIndex is called.
		/// </summary>
		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				ScriptDataType arg0;
				
				if (args.Length == 1) {
					
					arg0 = argToVectorData(args[0]);
					
					// Invoke corresponding 'MinAndIndex' function of VectorDataType.
					System.Reflection.MethodInfo mi =
						arg0.GetType().GetMethod("MinAndIndex", new Type[] { });
					if (mi != null) {
						return (ScriptDataType) mi.Invoke(arg0, null);
					}
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

		/// <summary>
		/// The result is always a vector.
		/// </summary>
		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);
			return typeof(VectorDataType);
		}

		public Type[] GetPossibleTypedEvaluationTypes()
		{
			Type[] types = new Type[] { typeof(VectorDataType) };
			return types;
		}
		
		#endregion IFunctionImplementation implementation
		
		/// <summary>
		/// A number becomes a one-element vector; a vector passes through.
		/// </summary>
		private static ScriptDataType argToVectorData(ScriptDataType arg)
		{
			return (arg is NumericType) ? ((NumericType) arg).ToVectorData() : arg;
		}
		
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
