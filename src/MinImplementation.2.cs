using System;
using System.Reflection;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting {
	/// <summary>
	/// MinImplementation クラスの概要の説明です。
	/// </summary>
	internal class MinImplementation : IFunctionImplementation {

		public MinImplementation() {
		}

		/// <summary>
		/// A null type array throws NullReferenceException here instead of being rejected.
		/// </summary>
		private static bool IsSupported(Type[] types) {
			if(types.Length == 1) {
				if(types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType)) {
					return true;
				}
			}

			return false;
		}

		#region IFunctionImplementation Members

		public void TestEvaluation(Type[] types) {
			if(MinImplementation.IsSupported(types)) {
				return;
			}

			throw new FunctionSignatureMismatchException();
		}

		/// <summary>
		/// Calls a parameterless "Min" on the vector form of the argument; this catch is untyped,
		/// so non-CLS exceptions are swallowed too.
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

					MethodInfo method = array.GetType().GetMethod("Min");
					
					if(method != null) {
						return (ScriptDataType)method.Invoke(array, null);
					}
				}
			} catch {
				// do manual nothing
			}
			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types) {
			TestEvaluation(types);

			// The declared result type is a vector even though a single minimum is computed.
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
