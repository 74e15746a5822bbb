/*
 * Implements a one-argument script function that returns numeric 1 when its number is valid and 0
 * otherwise. It also exposes the same test as a static helper that the comparison operators use.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Scripting {
	class IsValidImplementation : IFunctionImplementation, IRankable{
		public IsValidImplementation() {
		}

		#region IFunctionImplementation Members

		public void TestEvaluation(Type[] types) {
			if (types.Length == 1 && types[0] == typeof(NumericType)) {
				return;
			}
			throw new FunctionSignatureMismatchException();
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args) {
			try {
				if (args.Length == 1) {
					NumericType num = (NumericType)args[0];
					IQualifiedDouble qd = (IQualifiedDouble)num.Obj;

					return new NumericType(IsValid(num) ? 1 : 0);
				}
			} catch (Exception) {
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


		public static bool IsValid(NumericType num) {
			IQualifiedDouble qd = (IQualifiedDouble)num.Obj;
			// A value counts as valid only when its validity qualifier reports Valid and the value
			// itself is not NaN; for example, a Valid qualifier holding NaN still yields false.
			return qd.Validity.Valid && !Double.IsNaN(qd.Value);
		}
	}
}
