/*
 * Implements the binary < operator: true and false are 1.0 and 0.0 as NumericType values, and the
 * result is a vector when either side is a vector. DoTypedEvaluation chooses one of three paths by
 * runtime type. These are same-type IComparable values, same-type non-vector
 * IAlternativeComparable values, and vector or numeric-and-vector pairs, which are promoted and
 * compared element by element. GetTypedEvaluationType and CheckEvaluationValidity apply the
 * matching static rules.
 */
using System;

using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Scripting
{
    class SmallerExpression : OperatorExpression
    {
        public SmallerExpression()
            : base()
        {
        }
        public SmallerExpression(Expression[] initChildren)
            : base(initChildren)
        {
            // for operand check

            if (children == null || children.Length != 2)
            {
                throw new ArgumentException("The number of operand is not matched for this operator");
            }
        }
        public override Expression[] Children
        {
            get
            {
                return children;
            }
            set
            {
                if (value == null || value.Length != 2)
                {
                    throw new ArgumentException("The number of operand is not matched for this operator");
                }
                children = value;
            }
        }
        public override ScriptDataType DoTypedEvaluation()
        {
            ScriptDataType leftValue, rightValue;

            if (children != null && children.Length == 2)
            {
                leftValue = children[0].DoTypedEvaluation();
                rightValue = children[1].DoTypedEvaluation();
            }
            else
            {
                throw new InvalidOperationException("unable to use under current object condition");
            }

            // The exact runtime types must match, so a NumericType and a StringType never reach
            // CompareTo on this path.
            if (leftValue.GetType() == rightValue.GetType() && leftValue is IComparable)
            {
                #region temporal behavior
                // If either numeric fails IsValidImplementation.IsValid, the result is NaN
                // carrying an InvalidValidityQualifier instead of 0 or 1. The right-hand as-cast
                // yields a NumericType because the types were just found equal.
                if (leftValue is NumericType)
                {
                    if( !IsValidImplementation.IsValid( leftValue as NumericType ) ||
                        !IsValidImplementation.IsValid( rightValue as NumericType ) )
                        return new NumericType(new FullScaleQualifiedDouble( double.NaN, new InvalidValidityQualifier()  ) );
                }
                #endregion

                IComparable leftNumeric = (IComparable)leftValue;
                IComparable rightNumeric = (IComparable)rightValue;

                // A CompareTo result below zero means left sorts first: 2 < 3 gives 1.0, and 3 < 3
                // gives 0.0. StringType operands take this path through their own CompareTo.
                return new NumericType(leftNumeric.CompareTo(rightNumeric) < 0 ? 1.0d : 0.0d);
            }
            else if (leftValue.GetType() == rightValue.GetType() && leftValue is IAlternativeComparable && !(leftValue is VectorDataType))
            {
                // Other scalars that the validity check accepts compare through IAlternativeComparable.
                return new NumericType(((IAlternativeComparable)leftValue).CompareTo(rightValue) < 0 ? 1.0d : 0.0d);
            }
            else if ((leftValue is VectorDataType && (rightValue is VectorDataType || rightValue is NumericType)) ||
                     (rightValue is VectorDataType && (leftValue is VectorDataType || leftValue is NumericType)))
            {
                // Whichever side is a NumericType is turned into a vector with ToVectorData, so
                // both reach CompareByElement as vectors.
                VectorDataType vLeftValue = (VectorDataType)(leftValue is VectorDataType ? leftValue : (leftValue as NumericType).ToVectorData());
                VectorDataType vRightValue = (VectorDataType)(rightValue is VectorDataType ? rightValue : (rightValue as NumericType).ToVectorData());

                // The element-wise result is compared again against a vector built from -1.0. That
                // second result is then negated with Not to give the value returned.
                VectorDataType vResult = vLeftValue.CompareByElement(vRightValue);
                vResult = vResult.CompareByElement((new NumericType(-1.0)).ToVectorData());

                return (ScriptDataType)vResult.Not();
            }

            // Operands that are the same type but not comparable, or a non-vector pair of
            // different types, end here at run time.
            throw new InvalidOperationException("unable to use under current object condition");
        }
        public override System.Type GetTypedEvaluationType()
        {
            if (children != null && children.Length == 2)
            {
                Type leftType = children[0].GetTypedEvaluationType();
                Type rightType = children[1].GetTypedEvaluationType();

                // A pair of the same non-vector type is reported as NumericType, since the
                // comparison yields 1.0 or 0.0. Vector pairs and numeric and vector mixes are
                // reported as VectorDataType.
                if (leftType == rightType)
                {
                    if (leftType != typeof(VectorDataType))
                    {
                        return typeof(NumericType);
                    }
                    else
                    {
                        return typeof(VectorDataType);
                    }
                }
                else if ((leftType == typeof(NumericType) && rightType == typeof(VectorDataType)) ||
                         (leftType == typeof(VectorDataType) && rightType == typeof(NumericType)))
                {
                    return typeof(VectorDataType);
                }
                else
                {
                    throw new OperandTypeMismatchException(ParserSemantics.SmallerOperator);
                }
            }

            throw new InvalidOperationException("unable to use under current object condition");
        }
        public override object DoEvaluation()
        {
            ScriptDataType result = this.DoTypedEvaluation();
            return result.Obj;
        }
        /// <summary>
        /// Both children are checked before their types are read. For equal types, the type must
        /// expose an interface named IComparable or IAlternativeComparable, found by simple name.
        /// Numeric and vector mixes pass without that lookup; every other mix throws with the &lt;
        /// symbol.
        /// </summary>
        public override void CheckEvaluationValidity()
        {
            if (children != null && children.Length == 2)
            {
                children[0].CheckEvaluationValidity();
                children[1].CheckEvaluationValidity();

                Type leftType = children[0].GetTypedEvaluationType();
                Type rightType = children[1].GetTypedEvaluationType();

                if (leftType == rightType)
                {
                    // IAlternativeComparable types pass this check as IComparable ones do.
                    if (leftType.GetInterface("IComparable") != null ||
                        leftType.GetInterface("IAlternativeComparable") != null)
                    {
                        return;
                    }
                }
                else if (leftType == typeof(VectorDataType) && rightType == typeof(NumericType) ||
                         leftType == typeof(NumericType) && rightType == typeof(VectorDataType))
                {
                    return;
                }

                throw new OperandTypeMismatchException(ParserSemantics.SmallerOperator);
            }
            
            throw new InvalidOperationException("unable to use under current object condition");
        }   
        /// <summary>
        /// Printed as the left text, the &lt; symbol and the right text, with no parentheses.
        /// </summary>
        public override string ToString()
        {
            if (children == null)
            {
                throw new InvalidOperationException("unable to access under current object condition");
            }
            else if (children.Length == 2)
            {
                return children[0].ToString() + ParserSemantics.SmallerOperator + children[1].ToString();
            }

            throw new InvalidOperationException("unable to access under current object condition");
        }
    }
}
