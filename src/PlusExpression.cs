/*
 * Implements the + operator node of the script expression tree, in unary and binary form. The
 * constructor and the Children setter both require one or two operands. CheckEvaluationValidity
 * checks the children first and then compares their static types, and GetTypedEvaluationType
 * predicts the result type by the same pairing rules. DoTypedEvaluation evaluates the children and
 * calls IAdditionable.Add on the left value. A numeric paired with a vector is first promoted to a
 * vector, so both sides reach Add as the same kind.
 */
using System;

using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    class PlusExpression : OperatorExpression
    {
        public PlusExpression()
            : base()
        {
        }
        public PlusExpression(Expression[] initChildren)
            : base(initChildren)
        {
            // for operand check

            if (children == null || (children.Length != 1 && children.Length != 2))
            {
                throw new ArgumentException("The number of operand is not matched for this operator");
            }
        }
        /// <summary>
        /// The setter applies the constructor's operand-count rule, so a node cannot later be given
        /// zero, three or more operands. A rejected value leaves the existing children in place.
        /// </summary>
        public override Expression[] Children
        {
            get
            {
                return children;
            }
            set
            {
                if (value == null || (value.Length != 1 && value.Length != 2))
                {
                    throw new ArgumentException("The number of operand is not matched for this operator");
                }
                children = value;
            }
        }
        public override ScriptDataType DoTypedEvaluation()
        {
            // Unary plus returns the operand's value as it is, without calling Add, so +x yields
            // whatever x evaluates to.
            if (children != null && children.Length == 1)
            {
                return children[0].DoTypedEvaluation();
            }
            else if (children != null && children.Length == 2)
            {
                // Each child result is cast to IAdditionable. A value that does not implement it
                // fails here with InvalidCastException; CheckEvaluationValidity is the step that
                // screens for this before evaluation.
                IAdditionable leftValue = (IAdditionable)children[0].DoTypedEvaluation();
                IAdditionable rightValue = (IAdditionable)children[1].DoTypedEvaluation();

                // Promotion example: for 2 + v with v a vector, the left NumericType becomes a
                // vector through ToVectorData, and the vector's Add receives the other vector. Two
                // numerics or two vectors skip both branches.
                if (leftValue is NumericType && rightValue is VectorDataType)
                {
                    NumericType value = (NumericType)leftValue;
                    leftValue = value.ToVectorData();
                }
                else if (leftValue is VectorDataType && rightValue is NumericType)
                {
                    NumericType value = (NumericType)rightValue;
                    rightValue = value.ToVectorData();
                }

                return (ScriptDataType)leftValue.Add(rightValue);
            }

            // Reached only when children is null or does not hold one or two operands.
            throw new InvalidOperationException("unable to use under current object condition");
        }
        public override System.Type GetTypedEvaluationType()
        {
            if (children != null && children.Length == 1)
            {
                return children[0].GetTypedEvaluationType();
            }
            else if (children != null && children.Length == 2)
            {
                Type leftType = children[0].GetTypedEvaluationType();
                Type rightType = children[1].GetTypedEvaluationType();

                // Equal types keep their type; for example, StringType + StringType stays
                // StringType. A numeric and vector mix is reported as VectorDataType, matching the
                // promotion in DoTypedEvaluation. Any other pair throws with the + symbol.
                if (leftType == rightType)
                {
                    return leftType;
                }
                else if ((leftType == typeof(NumericType) && rightType == typeof(VectorDataType)) ||
                         (leftType == typeof(VectorDataType) && rightType == typeof(NumericType)))
                {
                    return typeof(VectorDataType);
                }
                else
                {
                    throw new OperandTypeMismatchException(ParserSemantics.PlusOperator);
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
        /// Children are checked before their types are read, so an error deeper in the tree is
        /// reported first. The unary form needs an IAdditionable operand type. The binary form
        /// needs both types to be IAdditionable and to be either equal or a numeric and vector
        /// pair.
        /// </summary>
        public override void CheckEvaluationValidity()
        {
            if (children != null && children.Length == 1)
            {
                children[0].CheckEvaluationValidity();

                Type operandType = children[0].GetTypedEvaluationType();
                // GetInterface matches by the interface's simple name, so any implemented
                // interface called IAdditionable passes, inherited ones included.
                Type interfacetype = operandType.GetInterface("IAdditionable");

                if (interfacetype != null)
                {
                    return;
                }
                else
                {
                    throw new OperandTypeMismatchException(ParserSemantics.PlusOperator);
                }
            }
            else if (children != null && children.Length == 2)
            {
                children[0].CheckEvaluationValidity();
                children[1].CheckEvaluationValidity();

                Type leftType = children[0].GetTypedEvaluationType();
                Type rightType = children[1].GetTypedEvaluationType();
                Type leftinterfacetype = leftType.GetInterface("IAdditionable");
                Type rightinterfacetype = rightType.GetInterface("IAdditionable");

                if (leftinterfacetype != null && rightinterfacetype != null)
                {
                    if (leftType == rightType)
                    {
                        return;
                    }
                    else if ((leftType == typeof(VectorDataType) && rightType == typeof(NumericType)) ||
                             (leftType == typeof(NumericType) && rightType == typeof(VectorDataType)))
                    {
                        return;
                    }
                }

                throw new OperandTypeMismatchException(ParserSemantics.PlusOperator);
            }

            throw new InvalidOperationException("unable to use under current object condition");
        }
        /// <summary>
        /// No parentheses are added here; operand texts are joined directly, and the unary form
        /// gets a leading plus sign.
        /// </summary>
        public override string ToString()
        {
            if (children == null )
            {
                throw new InvalidOperationException("unable to access under current object condition");
            }
            else if (children.Length == 1)
            {
                return "+" + children[0].ToString();
            }
            else if (children.Length == 2)
            {
                return children[0].ToString() + ParserSemantics.PlusOperator + children[1].ToString();
            }

            throw new InvalidOperationException("unable to access under current object condition");
        }
    }
}
