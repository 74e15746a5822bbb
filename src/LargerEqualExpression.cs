/*
 * Implements the larger-or-equal operator over exactly two child expressions by building a
 * SmallerExpression over the same children and negating its result. Evaluation, type inference and
 * the validity check all delegate to that SmallerExpression. Any OperandTypeMismatchException it
 * raises is rethrown tagged with the larger-or-equal operator, so errors name the operator the
 * script actually used.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// LargerEqualExpression クラスの概要の説明です。
	/// </summary>
	internal class LargerEqualExpression : OperatorExpression
	{
		public LargerEqualExpression() {
		}

		public LargerEqualExpression(Expression[] initChildren)
			: base(initChildren) {
			if(children == null || children.Length != 2) {
				throw new System.ArgumentException("The number of operand is not matched for this operator");
			}
		}

		public override Expression[] Children {
			get {
				return children;
			}
			set {
				if(value == null || value.Length != 2) {
					throw new System.ArgumentException("The number of operand is not matched for this operator");
				}
				children = value;
			}
		}

		public override ScriptDataType DoTypedEvaluation() {
			// calcurate a <= b => !(a > b) 
			try {
				SmallerExpression x = new SmallerExpression(Children);
				// The result is cast to ILogicalNot, so a SmallerExpression result without Not
				// fails here with InvalidCastException, which the catch below does not translate.
				ILogicalNot lessObj = (ILogicalNot)x.DoTypedEvaluation();

				// evaluate
				return (ScriptDataType)lessObj.Not();
			} catch(OperandTypeMismatchException) {
				throw new OperandTypeMismatchException(ParserSemantics.LargerEqualOperator);
			}
		}

		public override Type GetTypedEvaluationType() {
			try {
				// calcurate a <= b => !(a > b) 
				SmallerExpression x = new SmallerExpression(Children);

				// The result type is taken unchanged from SmallerExpression; the negation applied
				// in DoTypedEvaluation is not reflected in it.
				return x.GetTypedEvaluationType();
			} catch(OperandTypeMismatchException) {
				throw new OperandTypeMismatchException(ParserSemantics.LargerEqualOperator);
			}
		}

		public override Object DoEvaluation() {
			ScriptDataType ret = this.DoTypedEvaluation();

			return ret.Obj;
		}

		public override void CheckEvaluationValidity() {
			try {
				SmallerExpression x = new SmallerExpression(Children);
				x.CheckEvaluationValidity();
			} catch(OperandTypeMismatchException) {
				throw new OperandTypeMismatchException(ParserSemantics.LargerEqualOperator);
			}
		}

		public override String ToString() {
			if(children == null) {
				throw new InvalidOperationException("unable to access under current object condition");
			}

			if(children.Length == 2) {
				return children[0].ToString() + ParserSemantics.LargerEqualOperator + children[1].ToString();
			} else {
				throw new InvalidOperationException("unable to access under current object condition");
			}
		}

	}
}
