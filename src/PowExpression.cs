/*
 * Implements the binary power operator node, which takes exactly two operands; the constructor and
 * the Children setter enforce the count. CheckEvaluationValidity checks both children, then
 * requires both operand types to implement IPowerable and to be either identical or a numeric and
 * vector pair. GetTypedEvaluationType applies the same pairing to report the result type.
 * DoTypedEvaluation evaluates both sides, promotes a lone numeric to a vector when the other side
 * is a vector, and calls Pow on the left value with the right as argument.
 */
using System;
using System.Reflection;

using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    class PowExpression : OperatorExpression
    {
        public PowExpression()
            : base()
        {
        }
        public PowExpression(Expression[] initChildren)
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
        /// <summary>
        /// Operands are evaluated left then right before any type handling. A result that does not
        /// implement IPowerable raises InvalidCastException at the cast.
        /// </summary>
        public override ScriptDataType DoTypedEvaluation()
        {
            IPowerable leftValue, rightValue;

            if (children != null && children.Length == 2)
            {
                leftValue = (IPowerable)children[0].DoTypedEvaluation();
                rightValue = (IPowerable)children[1].DoTypedEvaluation();
            }
            else
            {
                throw new InvalidOperationException("unable to use under current object condition");
            }

            // Example: for 2 ^ v with v a vector, the 2 is converted with ToVectorData so the
            // vector's Pow receives a vector. For v ^ 2 the right side is converted instead.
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

            return (ScriptDataType)leftValue.Pow(rightValue);
        }
        public override System.Type GetTypedEvaluationType()
        {
            if (children != null && children.Length == 2)
            {
                Type leftType = children[0].GetTypedEvaluationType();
                Type rightType = children[1].GetTypedEvaluationType();

                // Equal types give that type, and a numeric and vector pair gives VectorDataType.
                // Anything else throws OperandTypeMismatchException naming the power operator.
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
                    throw new OperandTypeMismatchException(ParserSemantics.PowOperator);
                }
            }

            throw new InvalidOperationException("unable to use under current object condition");
        }
        public override object DoEvaluation()
        {
            ScriptDataType result = this.DoTypedEvaluation();
            return result.Obj;
        }
        public override void CheckEvaluationValidity()
        {
            if (children != null && children.Length == 2)
            {
                children[0].CheckEvaluationValidity();
                children[1].CheckEvaluationValidity();

                Type leftType = children[0].GetTypedEvaluationType();
                Type rightType = children[1].GetTypedEvaluationType();

                // 型操作可否チェック。文法チェック時点なので、継承と実装を考慮し、リフレクションで判定する
                if (isIPowerableInterfaceImplemented(leftType) && isIPowerableInterfaceImplemented(rightType))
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

                throw new OperandTypeMismatchException(ParserSemantics.PowOperator);
            }

            throw new InvalidOperationException("unable to use under current object condition");
        }
        /// <summary>
        /// Output is the left text, the operator symbol and the right text, with no parentheses
        /// added.
        /// </summary>
        public override string ToString()
        {
            if (children == null)
            {
                throw new InvalidOperationException("unable to access under current object condition");
            }
            else if (children.Length == 2)
            {
                return children[0].ToString() + ParserSemantics.PowOperator + children[1].ToString();
            }

            throw new InvalidOperationException("unable to access under current object condition");
        }

        /// <summary>
        /// GetInterfaces also returns interfaces inherited from base types. Each one is compared to
        /// IPowerable by Type identity, not by name as the plus operator does.
        /// </summary>
        private bool isIPowerableInterfaceImplemented(Type type)
        { 
            Type[] interfaces = type.GetInterfaces();

            foreach (Type interface_type in interfaces)
            {
                if (interface_type == typeof(IPowerable))
                {                                                
                    return true;
                }  
            }

            return false;            
        }
    }
}
