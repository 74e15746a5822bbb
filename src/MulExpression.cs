/*
 * Implements binary multiplication over exactly two child expressions. Evaluation casts both
 * results to IMultiplicationable, promotes a lone number to a vector with ToVectorData when it
 * meets a vector, and calls Mul on the first operand. GetTypedEvaluationType and
 * CheckEvaluationValidity enforce the same rules statically: equal types, or a number and a vector
 * in either order.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// MulExpression クラスの概要の説明です。
	/// </summary>
	internal class MulExpression : OperatorExpression
	{
	
		public MulExpression(){
		}
		
		public MulExpression(Expression[] initChildren) 
			:base(initChildren) {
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
			IMultiplicationable arg1, arg2;
			
			// evaluate
			if(children != null && children.Length == 2) {
				// A child result that does not implement IMultiplicationable makes this cast throw
				// InvalidCastException; CheckEvaluationValidity is what rejects such operands
				// ahead of evaluation.
				arg1 = (IMultiplicationable)children[0].DoTypedEvaluation();
				arg2 = (IMultiplicationable)children[1].DoTypedEvaluation();
			} else {
				throw new InvalidOperationException("unable to use under current object condition");
			}

			// For example, with a NumericType first operand and a VectorDataType second, the
			// number is converted so Mul receives two vectors; two numbers or two vectors are
			// passed through unchanged.
			if((arg1 is NumericType) && (arg2 is VectorDataType)) {
				NumericType tmpNum = (NumericType)arg1;
				arg1 = tmpNum.ToVectorData();
			} else if((arg1 is VectorDataType) && (arg2 is NumericType)) {
				NumericType tmpNum = (NumericType)arg2;
				arg2 = tmpNum.ToVectorData();
			}

			return (ScriptDataType)arg1.Mul(arg2);
		}

		public override Type GetTypedEvaluationType() {
			if(children != null && children.Length == 2) {
				Type a = children[0].GetTypedEvaluationType();
				Type b = children[1].GetTypedEvaluationType();

				// Equal types keep that type, and a mixed NumericType and VectorDataType pair
				// yields VectorDataType; any other pair throws OperandTypeMismatchException tagged
				// with the multiplication operator.
				if(a == b) {
					return a;
				} else if(((a == typeof(NumericType)) && (b == typeof(VectorDataType))) || ((a == typeof(VectorDataType)) && (b == typeof(NumericType)))) {
					return typeof(VectorDataType);
				} else {
					throw new OperandTypeMismatchException(ParserSemantics.MulOperator);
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
			if(children != null && children.Length == 2) {
				children[0].CheckEvaluationValidity();
				children[1].CheckEvaluationValidity();

				// Both children have already been validated before their static types are checked
				// here; right holds the first child and left the second.
				Type right = children[0].GetTypedEvaluationType();
				Type left = children[1].GetTypedEvaluationType();

				// if both of right & left are multiplicationable
				if((right.GetInterface("IMultiplicationable") != null) && (left.GetInterface("IMultiplicationable") != null)) {
					if(right == left) {
						return;
					} else if((right == typeof(VectorDataType)) && (left == typeof(NumericType))) {
						return;
					} else if((right == typeof(NumericType)) && (left == typeof(VectorDataType))) {
						return;
					}
				}
				throw new OperandTypeMismatchException(ParserSemantics.MulOperator);
			} else {
				throw new InvalidOperationException("unable to use under current object condition");
			}
		}

		public override String ToString() {
			if(children == null){
				throw new InvalidOperationException("unable to access under current object condition");
			}

			if(children.Length == 2) {
				return children[0].ToString() + ParserSemantics.MulOperator + children[1].ToString();
			} else {
				throw new InvalidOperationException("unable to access under current object condition");
			}
		}
	}
}
