/*
 * Implements the larger-than operator for two child expressions. Same-typed comparable scalars
 * yield numeric 1 or 0, while vectors, or a vector paired with a number, yield an element-wise
 * result. CheckEvaluationValidity and GetTypedEvaluationType decide statically which operand type
 * pairs are allowed and throw OperandTypeMismatchException otherwise. DoTypedEvaluation picks its
 * branch from the runtime types of the evaluated children.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// LargerExpression クラスの概要の説明です。
	/// </summary>
	internal class LargerExpression : OperatorExpression
	{
	
		public LargerExpression(){
		}
		
		public LargerExpression(Expression[] initChildren)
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
			ScriptDataType arg1, arg2;

			// evaluate
			if(children != null && children.Length == 2) {
				arg1 = children[0].DoTypedEvaluation();
				arg2 = children[1].DoTypedEvaluation();
			} else {
				throw new InvalidOperationException("unable to use under current object condition");
			}

			// Branches are tried in order: IComparable scalars, then other non-vector
			// IAlternativeComparable scalars, then vector and number mixes. Any other pair throws
			// InvalidOperationException rather than an operand mismatch.
			if((arg1.GetType() == arg2.GetType()) && (arg1 is IComparable)) {

				if(arg1 is NumericType) {
					// Both operands share a type here, so arg2 is numeric too. If either fails the
					// validity test, the result is NaN marked invalid instead of 0 or 1, so an
					// invalid input never reads as a definite false.
					if(!IsValidImplementation.IsValid(arg1 as NumericType) || !IsValidImplementation.IsValid(arg2 as NumericType)) {
						return new NumericType(new FullScaleQualifiedDouble(Double.NaN, new InvalidValidityQualifier()));
					}
				}
				IComparable arg1Comparable = (IComparable)arg1;
				IComparable arg2Comparable = (IComparable)arg2;

				// A positive CompareTo means this operand sorts after the other; for example,
				// comparing 3 with 2 gives a positive value and returns 1, while equal values give
				// 0 and return 0.
				return new NumericType(arg1Comparable.CompareTo(arg2Comparable) > 0 ? 1 : 0);
			} else if((arg1.GetType() == arg2.GetType()) && (arg1 is IAlternativeComparable) && !(arg1 is VectorDataType)) {
				// Other scalars that the validity check accepts compare through IAlternativeComparable.
				return new NumericType(((IAlternativeComparable)arg1).CompareTo(arg2) > 0 ? 1 : 0);
			} else if(((arg1 is VectorDataType) && ((arg2 is VectorDataType) || (arg2 is NumericType))) || ((arg2 is VectorDataType) && ((arg1 is VectorDataType) || (arg1 is NumericType)))) {

				// A lone number is promoted with ToVectorData so both sides can go through
				// CompareByElement.
				VectorDataType arg1Vector = (arg1 is VectorDataType) ? (VectorDataType)arg1 : ((NumericType)arg1).ToVectorData();
				VectorDataType arg2Vector = (arg2 is VectorDataType) ? (VectorDataType)arg2 : ((NumericType)arg2).ToVectorData();

				// first get comparison results as an array of 1 or -1
				VectorDataType compArray = arg1Vector.CompareByElement(arg2Vector);

				// then produce an array of 1 in article of LARGER than operator.
				// both (-1, -1, 1) and (-1, -1, -1) are larger
				compArray = compArray.CompareByElement(new NumericType(1.0).ToVectorData());

				// note: elemnt equals to '1' now means that condition Array1 > Array2 is false.
				return (ScriptDataType)compArray.Not();

			} else {
				throw new InvalidOperationException("unable to use under current object condition");
			}
		}

		public override Type GetTypedEvaluationType() {
			if(children != null && children.Length == 2) {
				Type a = children[0].GetTypedEvaluationType();
				Type b = children[1].GetTypedEvaluationType();

				// Two equal types give NumericType unless both are vectors; for example,
				// NumericType with NumericType yields NumericType, while VectorDataType with
				// NumericType yields VectorDataType.
				if(a == b) {
					if(a != typeof(VectorDataType)) {
						return typeof(NumericType);
					} else {
						return typeof(VectorDataType);
					}
				} else if(((a == typeof(NumericType)) && (b == typeof(VectorDataType))) || ((a == typeof(VectorDataType)) && (b == typeof(NumericType)))) {
					return typeof(VectorDataType);
				} else {
					throw new OperandTypeMismatchException(ParserSemantics.LargerOperator);
				}
			} else {
				throw new InvalidOperationException("unable to use under current object condition");
			}
		}

		public override Object DoEvaluation() {
			ScriptDataType ret = this.DoTypedEvaluation();

			return ret.Obj;
		}

		/// <summary>
		/// Children are validated first, so an error inside an operand surfaces before this
		/// operator's own type check.
		/// </summary>
		public override void CheckEvaluationValidity() {
			if(children != null && children.Length == 2) {
				children[0].CheckEvaluationValidity();
				children[1].CheckEvaluationValidity();

				Type i = children[0].GetTypedEvaluationType();
				Type j = children[1].GetTypedEvaluationType();

				if(i == j) {
					// Same types must be comparable through IComparable or IAlternativeComparable.
					if((i.GetInterface("IComparable") != null) || (i.GetInterface("IAlternativeComparable") != null))
						return;
				} else if(((i == typeof(VectorDataType)) && (j == typeof(NumericType))) || ((i == typeof(NumericType)) && (j == typeof(VectorDataType)))) {
					return;
				}
				throw new OperandTypeMismatchException(ParserSemantics.LargerOperator);
			} else {
				throw new InvalidOperationException("unable to use under current object condition");
			}
		}

		public override String ToString() {
			if(children == null){
				throw new InvalidOperationException("unable to access under current object condition");
			}

			if(children.Length == 2) {
				return children[0].ToString() + ParserSemantics.LargerOperator + children[1].ToString();
			} else {
				throw new InvalidOperationException("unable to access under current object condition");
			}
		}
	}
}
