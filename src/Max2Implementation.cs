/*
 * Implements a one-argument script function over a number or vector. A number is promoted to a
 * vector with ToVectorData, then a parameterless public method named MaxAndIndex is invoked on it
 * through reflection. The declared result type is always VectorDataType, and any failure during
 * evaluation is reported as FunctionSignatureMismatchException.
 */
using System;
using System.Reflection;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting {
	/// <summary>
	/// Max2Implementation クラスの概要の説明です。
	/// </summary>
	internal class Max2Implementation : IFunctionImplementation {
		public Max2Implementation() {
		}

		private static bool IsSupported(Type[] types) {
			// A null types array is treated as unsupported, so TestEvaluation reports a signature
			// mismatch instead of failing on types.Length.
			if(types != null  && types.Length == 1 && (types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType))) {
				return true;
			}

			return false;
		}

		#region IFunctionImplementation Members

		public void TestEvaluation(Type[] types) {
			if(Max2Implementation.IsSupported(types)) {
				return;
			}

			throw new FunctionSignatureMismatchException();
		}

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

					MethodInfo method = array.GetType().GetMethod("MaxAndIndex");

					if(method != null) {
						return (ScriptDataType)method.Invoke(array, null);
					}
				}
			} catch(Exception) {
				// do manual nothing
			}
			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types) {
			TestEvaluation(types);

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
