/*
 * Represents a two-operand division node in an expression tree. CheckEvaluationValidity
 * recursively checks both children and their result types, and GetTypedEvaluationType predicts the
 * result type. DoTypedEvaluation evaluates both children, promotes a NumericType to a vector when
 * it is paired with a VectorDataType, and calls Div on the left operand through IDivisionable.
 * DoEvaluation unwraps the typed result into its Obj, and the constructor and Children setter keep
 * exactly two children.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    internal class DivExpression : OperatorExpression
    {
        public DivExpression()
        {
        }

        public DivExpression(Expression[] initChildren)
            : base(initChildren)
        {
            // Rejecting any count other than two keeps children[0] and children[1] valid for every
            // other method.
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
        /// DoEvaluation method
        /// </summary>
        /// <returns>result of evaluation</returns>
        public override ScriptDataType DoTypedEvaluation()
        {
            IDivisionable act0;
            IDivisionable act1;
            if (children != null && children.Length == 2)
            {
                // Each child's value must implement IDivisionable; otherwise the cast throws
                // InvalidCastException.
                act0 = (IDivisionable)children[0].DoTypedEvaluation();
                act1 = (IDivisionable)children[1].DoTypedEvaluation();
            }
            else
            {
                throw new System.InvalidOperationException("unable to use under current object condition");
            }

            // Only the mixed case is promoted: Numeric / Vector becomes Vector / Vector, so Div
            // runs on two vectors, while same-type operands pass through unchanged.
            if (act0 is NumericType && act1 is VectorDataType)
            {
                NumericType tmp = (NumericType)act0;
                act0 = tmp.ToVectorData();
            }
            else if (act0 is VectorDataType && act1 is NumericType)
            {
                NumericType tmp = (NumericType)act1;
               act1 = tmp.ToVectorData();
            }

            return (ScriptDataType)act0.Div(act1);
        }

        /// <summary>
        /// get generated type of evaluation
        /// </summary>
        /// <returns>evaluated type</returns>
        public override Type GetTypedEvaluationType()
        {
            if (children != null && children.Length == 2)
            {
                Type type0 = children[0].GetTypedEvaluationType();
                Type type1 = children[1].GetTypedEvaluationType();
                // Same operand types give that type, for example NumericType / NumericType gives
                // NumericType; mixed Numeric and Vector give VectorDataType, matching the
                // promotion in DoTypedEvaluation.
                if (type0 == type1)
                {
                    return type0;
                }
                if ((type0 == typeof(NumericType) && type1 == typeof(VectorDataType))
                    || (type0 == typeof(VectorDataType) && type1 == typeof(NumericType)))
                {
                    return typeof(VectorDataType);
                }
                throw new OperandTypeMismatchException(ParserSemantics.DivOperator);
            }
            throw new InvalidOperationException("unable to use under current object condition");
        }

        /// <summary>
        /// get calculated value
        /// </summary>
        /// <returns>calculated value</returns>
        public override object DoEvaluation()
        {
            // Returns the Obj of the typed result, so callers get the underlying data rather than
            // the ScriptDataType wrapper.
            ScriptDataType ret = DoTypedEvaluation();
            return ret.Obj;
        }

        /// <summary>
        /// check evaluation validity
        /// </summary>
        public override void CheckEvaluationValidity()
        {
            // Children are validated before this node, so a problem inside an operand is raised
            // before the type check here.
            if ( children != null && children.Length == 2 )
            {
                children[0].CheckEvaluationValidity();
                children[1].CheckEvaluationValidity();
                Type type0 = children[0].GetTypedEvaluationType();
                Type type1 = children[1].GetTypedEvaluationType();

                // Unlike GetTypedEvaluationType, this also requires both operand types to
                // implement an interface named IDivisionable; GetInterface matches by that simple
                // name.
                if (type0.GetInterface("IDivisionable") != null && type1.GetInterface("IDivisionable") != null)
                {
                    if (type0 == type1)
                    {
                        return;
                    }
                    if ((type0 == typeof(VectorDataType) && type1 == typeof(NumericType))
                        || (type0 == typeof(NumericType) && type1 == typeof(VectorDataType)))
                    {
                        return;
                    }
                }
                throw new OperandTypeMismatchException(ParserSemantics.DivOperator);
            }
            else
            {
                throw new System.InvalidOperationException("unable to use under current object condition");
            }
        }

        /// <summary>
        /// string expression
        /// </summary>
        /// <returns>
        /// string of this form as default.
        /// operand[0] + operator + operand[1]
        /// </returns>
        public override string ToString()
        {
            if (children == null)
            {
                throw new System.InvalidOperationException("unable to access under current object condition");
            }
            if (children.Length == 2)
            {
                // Joins the operands with the operator text, adding no parentheses or spaces and
                // relying on each child's ToString.
                return children[0].ToString() + ParserSemantics.DivOperator + children[1].ToString();
            }
            throw new System.InvalidOperationException("unable to access under current object condition");
        }
    }
}
