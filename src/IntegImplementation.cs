/*
 * Implements a two-argument script function over numbers or vectors. Each numeric argument is
 * first turned into a vector with ToVectorData, then a public method named Integ is invoked
 * through reflection on the first vector with the second as its only parameter. The declared
 * result type is always VectorDataType, and every evaluation failure becomes
 * FunctionSignatureMismatchException.
 */
using System;
using System.Reflection;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// IntegImplementation クラスの概要の説明です。
	/// </summary>
	internal class IntegImplementation : IFunctionImplementation
	{

		public IntegImplementation() {
		}

		private static bool IsSupported(Type[] types) {
			if((types.Length == 2) && ((types[0] == typeof(VectorDataType) || types[0] == typeof(NumericType))) && ((types[1] == typeof(VectorDataType)) || (types[1] == typeof(NumericType)))) {
				return true;
			}

			return false;
		}

		#region IFunctionImplementation Members

		public void TestEvaluation(Type[] types) {
			if(IntegImplementation.IsSupported(types)) {
				return;
			}

			throw new FunctionSignatureMismatchException();
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args) {
			try {
				if(args.Length == 2) {
					VectorDataType array1 = null;
					VectorDataType array2 = null;

					if(args[0] is NumericType) {
						NumericType numVal = (NumericType)args[0];
						array1 = numVal.ToVectorData();
					} else {
						array1 = (VectorDataType)args[0];
					}

					if(args[1] is NumericType) {
						NumericType numVal = (NumericType)args[1];
						array2 = numVal.ToVectorData();
					} else {
						array2 = (VectorDataType)args[1];
					}

					// The method is looked up on array2's runtime type but invoked on array1, so
					// the call succeeds only when array1 is an instance of that type. Otherwise
					// Invoke throws, and the catch below turns that into a signature mismatch.
					MethodInfo method = array2.GetType().GetMethod("Integ");

					if(method != null) {
						ScriptDataType[] param = new ScriptDataType[1];
						param[0] = array2;

						return (ScriptDataType)method.Invoke(array1, param);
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
