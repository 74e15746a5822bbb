/*
 * Implements a one-argument script function over a number or a vector. It uses reflection to
 * invoke a parameterless public method named Lgt on the argument's runtime type. The result type
 * matches the argument type, and every evaluation failure becomes
 * FunctionSignatureMismatchException.
 */
using System;
using System.Reflection;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// LgtImplementation クラスの概要の説明です。
	/// </summary>
	internal class LgtImplementation : IFunctionImplementation, IRankable
	{

		public LgtImplementation() {
		}

		private static bool IsSupported(Type[] types) {
			if(types.Length == 1) {
				if(types[0] == typeof(NumericType) || types[0] == typeof(VectorDataType)) {
					return true;
				}
			}

			return false;
		}

		#region IFunctionImplementation Members

		public void TestEvaluation(Type[] types) {
			if(LgtImplementation.IsSupported(types)) {
				return;
			}

			throw new FunctionSignatureMismatchException();
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args) {
			try {
				if(args.Length == 1) {
					ScriptDataType obj1 = args[0];
					MethodInfo method = obj1.GetType().GetMethod("Lgt");

					if(method != null) {
						// Null is passed as the argument list, which matches a method taking no
						// parameters.
						return (ScriptDataType)method.Invoke(obj1, null);
					}
				}
			} catch(Exception) {
				// do manual nothing
			}
			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types) {
			TestEvaluation(types);

			// TestEvaluation has confirmed a single NumericType or VectorDataType argument, so
			// types[0] is one of the two types listed by GetPossibleTypedEvaluationTypes.
			return types[0];
		}

		public Type[] GetPossibleTypedEvaluationTypes() {
			// construct return value
			Type[] ret = new Type[2];
			ret[0] = typeof(NumericType);
			ret[1] = typeof(VectorDataType);

			return ret;
		}
		#endregion

		public int Rank {
			get {
				return 0;
			}
		}
	}
}
