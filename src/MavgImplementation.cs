/*
 * Implements a two-argument script function whose first argument is a number or vector and whose
 * second is a number. The first argument is promoted to a vector with ToVectorData, and a public
 * method named Mavg on it is invoked through reflection with the second argument as its only
 * parameter. The declared result is always VectorDataType.
 */
using System;
using System.Reflection;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting {
	/// <summary>
	/// MavgImplementation クラスの概要の説明です。
	/// </summary>
	internal class MavgImplementation : IFunctionImplementation {
		public MavgImplementation() {
		}

		private static bool IsSupported(Type[] types) {
			if((types.Length == 2) && ((types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType))) && (types[1] == typeof(NumericType))) {
				return true;
			}

			return false;
		}

		#region IFunctionImplementation Members

		public void TestEvaluation(Type[] types) {
			if(MavgImplementation.IsSupported(types)) {
				return;
			}

			throw new FunctionSignatureMismatchException();
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args) {
			try {
				if(args.Length == 2) {
					VectorDataType array = null;

					if(args[0] is NumericType) {
						NumericType numVal = (NumericType)args[0];
						array = numVal.ToVectorData();
					} else {
						array = (VectorDataType)args[0];
					}

					MethodInfo method = array.GetType().GetMethod("Mavg");

					if(method != null) {
						// reform parameters
						ScriptDataType[] methodArgs = new ScriptDataType[args.Length - 1];
						// With two arguments the reformed array has exactly one slot, so only the
						// numeric second argument is passed to Mavg.
						methodArgs[0] = args[1];

						return (ScriptDataType)method.Invoke(array, methodArgs);
					}
				}
			} catch(Exception) {
				// do manual nothing
			}
			// Failures, including exceptions thrown inside Mavg, are caught above and reported
			// here as a signature mismatch.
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
