/*
 * Implements a script function that takes two strings and returns a number. It hands the second
 * argument to a public method named Index on the first argument's runtime type, found through
 * reflection. TestEvaluation and GetTypedEvaluationType check the signature before evaluation, and
 * any failure during evaluation surfaces as FunctionSignatureMismatchException.
 */
using System;
using System.Reflection;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// IndexImplementation クラスの概要の説明です。
	/// </summary>
	internal class IndexImplementation : IFunctionImplementation, IRankable
	{

		public IndexImplementation() {
		}

		private static bool IsSupported(Type[] types) {
			if((types.Length == 2) && (types[0] == typeof(StringType)) && (types[1] == typeof(StringType))) {
				return true;
			}

			return false;
		}

		#region IFunctionImplementation Members

		public void TestEvaluation(Type[] types) {
			if(IndexImplementation.IsSupported(types)) {
				return;
			}

			throw new FunctionSignatureMismatchException();
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args) {
			try {
				if(args.Length == 2) {
					ScriptDataType obj1 = args[0];
					// GetMethod throws if the name is overloaded. That exception, any exception
					// from the invoked method (wrapped in TargetInvocationException) and a failed
					// result cast are all swallowed below and rethrown as
					// FunctionSignatureMismatchException.
					MethodInfo method = obj1.GetType().GetMethod("Index");

					if(method != null) {
						// reform parameters
						ScriptDataType[] methodArgs = new ScriptDataType[args.Length - 1];
						methodArgs[0] = args[1];

						return (ScriptDataType)method.Invoke(obj1, methodArgs);
					}
				}
			} catch(Exception) {
				// do manual nothing
			}
			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types) {
			TestEvaluation(types);

			return typeof(NumericType);
		}

		public Type[] GetPossibleTypedEvaluationTypes() {
			// construct return value
			Type[] ret = new Type[1];
			ret[0] = typeof(NumericType);

			return ret;
		}

		#endregion

		#region IRankable member
		public int Rank {
			get {
				return 0;
			}
		}
		#endregion
	}
}
