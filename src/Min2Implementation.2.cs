using System;
using System.Reflection;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting {
	/// <summary>
	/// Min2Implementation クラスの概要の説明です。
	/// </summary>
	internal class Min2Implementation : IFunctionImplementation {
		public Min2Implementation() {
		}

		/// <summary>
		/// A null type array is rejected here instead of failing with an exception.
		/// </summary>
		private static bool IsSupported(Type[] types) {
			if(types != null && types.Length == 1 && (types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType))) {
				return true;
			}

			return false;
		}

		#region IFunctionImplementation Members

		public void TestEvaluation(Type[] types) {
			if(Min2Implementation.IsSupported(types)) {
				return;
			}

			throw new FunctionSignatureMismatchException();
		}

		/// <summary>
		/// The argument is widened to a vector before MinAndIndex is called.
		/// </summary>
		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args) {
			try {
				if(args.Length == 1) {
					VectorDataType array = null;

					if(args[0] is NumericType) {
						NumericType numVal = (NumericType)args[0];
						array = numVal.ToVectorData();
					} else {
						array = (VectorDataType)args[0];
					}

					MethodInfo method = array.GetType().GetMethod("MinAndIndex");
				
					if(method != null) {
						return (ScriptDataType)(method.Invoke(array, null));
					}
				}
			} catch(Exception) {
				// do manual nothing
			}
			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types) {
			TestEvaluation(types);

			// Always reports a vector result.
			return typeof(VectorDataType);
		}

		public Type[] GetPossibleTypedEvaluationTypes() {
			// construct return value
			Type[] ret = new Type[1];
			ret[0] = typeof(VectorDataType);

			return ret;
		}

		#endregion

	}
}
