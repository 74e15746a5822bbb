/*
 * Implements both unary negation and binary subtraction as one operator node holding one or two
 * child expressions. A single child is evaluated as zero minus that child. When a number meets a
 * vector, the number is promoted with ToVectorData before ISubstractionable.Sub is called.
 * GetTypedEvaluationType and CheckEvaluationValidity apply the same operand rules statically,
 * throwing OperandTypeMismatchException for disallowed type pairs.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// MinusExpression クラスの概要の説明です。
	/// </summary>
	internal class MinusExpression : OperatorExpression
	{
	
		public MinusExpression(){
		}
		
		public MinusExpression(Expression[] initChildren)
			: base(initChildren) {
			if(children == null || (children.Length != 1 && children.Length != 2)) {
				throw new System.ArgumentException("The number of operand is not matched for this operator");
			}
		}

		public override Expression[] Children {
			get {
				return children;
			}
			set {
				if(value == null || (value.Length != 1 && value.Length != 2)) {
					throw new System.ArgumentException("The number of operand is not matched for this operator");
				}
				children = value;
			}
		}

		public override ScriptDataType DoTypedEvaluation() {
			ISubstractionable arg1, arg2;
			
			// evaluate
			if(children != null && children.Length == 1) {
				// Unary minus is computed as 0 - x; for example, -5 becomes 0.0 - 5. For a vector
				// child, the step below promotes the zero to a vector before Sub runs.
				arg1 = new NumericType(0.0);
				arg2 = (ISubstractionable)children[0].DoTypedEvaluation();
			} else if(children != null && children.Length == 2) {
				arg1 = (ISubstractionable)children[0].DoTypedEvaluation();
				arg2 = (ISubstractionable)children[1].DoTypedEvaluation();
			} else {
				throw new InvalidOperationException("unable to use under current object condition");
			}

			// Only the NumericType side is converted, so a mixed pair reaches Sub as two vectors;
			// two numbers or two vectors pass through unchanged.
			if((arg1 is NumericType) && (arg2 is VectorDataType)) {
				NumericType tmpNum = (NumericType)arg1;
				arg1 = tmpNum.ToVectorData();
			} else if((arg1 is VectorDataType) && (arg2 is NumericType)) {
				NumericType tmpNum = (NumericType)arg2;
				arg2 = tmpNum.ToVectorData();
			}

			// Sub is called on the first operand with the second as its argument, which keeps
			// operand order for subtraction.
			return (ScriptDataType)arg1.Sub(arg2);
		}

		public override Type GetTypedEvaluationType() {
			if(children != null && children.Length == 1) {
				// Unary minus keeps its operand's type, so negating a vector yields
				// VectorDataType.
				return children[0].GetTypedEvaluationType();
			} else if(children != null && children.Length == 2) {
				Type a = children[0].GetTypedEvaluationType();
				Type b = children[1].GetTypedEvaluationType();

				if(a == b) {
					return a;
				} else if(((a == typeof(NumericType)) && (b == typeof(VectorDataType))) || ((a == typeof(VectorDataType)) && (b == typeof(NumericType)))) {
					return typeof(VectorDataType);
				} else {
					throw new OperandTypeMismatchException(ParserSemantics.MinusOperator);
				}
			} else {
				throw new InvalidOperationException("unable to use under current object condition");
			}
		}

		public override Object DoEvaluation() {
			ScriptDataType ret = this.DoTypedEvaluation();

			return ret.Obj;
		}

		public override void CheckEvaluationValidity() {
			if(children != null && children.Length == 1) {
				children[0].CheckEvaluationValidity();

				Type op = children[0].GetTypedEvaluationType();

				// The operand's static result type must implement an interface named
				// ISubstractionable, looked up by name.
				if(op.GetInterface("ISubstractionable") != null) {
					return;
				}
				throw new OperandTypeMismatchException(ParserSemantics.MinusOperator);
			} else if(children != null && children.Length == 2) {
				children[0].CheckEvaluationValidity();
				children[1].CheckEvaluationValidity();

				Type right = children[0].GetTypedEvaluationType();
				Type left = children[1].GetTypedEvaluationType();

				// Here right names the first child and left the second. Both must be subtractable,
				// and they must either share a type or form a NumericType and VectorDataType pair
				// in either order.
				if((right.GetInterface("ISubstractionable") != null) && (left.GetInterface("ISubstractionable") != null)) {
					if(right == left) {
						return;
					} else if((right == typeof(VectorDataType)) && (left == typeof(NumericType))) {
						return;
					} else if((right == typeof(NumericType)) && (left == typeof(VectorDataType))) {
						return;
					}
				}

				throw new OperandTypeMismatchException(ParserSemantics.MinusOperator);
			} else {
				throw new InvalidOperationException("unable to use under current object condition");
			}
		}

		public override String ToString() {
			if(children == null){
				throw new InvalidOperationException("unable to access under current object condition");
			}

			if(children.Length == 1) {
				return ParserSemantics.MinusOperator + children[0].ToString();
			}else if(children.Length == 2) {
				return children[0].ToString() + ParserSemantics.MinusOperator + children[1].ToString();
			} else {
				throw new InvalidOperationException("unable to access under current object condition");
			}
		}
	}
}
