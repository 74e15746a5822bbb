using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the 'min' function used in the expressions parsed in this library.
	/// </summary>
	internal partial class MinImplementation : IFunctionImplementation, IRankable
	{
		public MinImplementation() {
		}

		#region IFunctionImplementation implementation
		/// <summary>
		/// One argument is required, a number or a vector.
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

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				ScriptDataType arg0;
				
				if (args.Length == 1) {
					
					arg0 = argToVectorData(args[0]);
					
					// Invoke corresponding 'Min' function of VectorDataType.
					System.Reflection.MethodInfo mi =
						arg0.GetType().GetMethod("Min");
					if (mi != null) {
						return (ScriptDataType) mi.Invoke(arg0, null);
					}
				}
			} catch (Exception) {
			}
			throw new FunctionSignatureMismatchException();
		}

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
		/// Uses culture-sensitive CompareTo; for equal strings the first is returned.
		/// </summary>
		public string Min(string value1, string value2)
		{
			if( value1.CompareTo(value2) > 0 )
				return value2;
			else
				return value1;
		}
		
		#region IRankable implementation
		/// <summary>
		/// min adds 1 to the rank of any expression that calls it.
		/// </summary>
		int IRankable.Rank {
			get { return 1; }
		}
		#endregion IRankable implementation

	}
}
