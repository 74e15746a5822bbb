/*
 * Implements the <= operator as the logical negation of >. DoTypedEvaluation,
 * GetTypedEvaluationType and CheckEvaluationValidity each build a new LargerExpression over the
 * same two children and delegate to it. Typing and validity rules are therefore those of the
 * larger-than operator. An OperandTypeMismatchException from the delegate is rethrown with the <=
 * symbol, so errors name the operator the script used.
 */
using System;

using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    class SmallerEqualExpression : OperatorExpression
    {
        public SmallerEqualExpression()
            : base()
        {
        }
        public SmallerEqualExpression(Expression[] initChildren)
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
        /// a &lt;= b is computed as Not(a &gt; b). The LargerExpression result must implement
        /// ILogicalNot, or the cast throws InvalidCastException, which is not translated.
        /// </summary>
        public override ScriptDataType DoTypedEvaluation()
        {
            try
            {
                LargerExpression largerExpression = new LargerExpression(this.Children);
                ILogicalNot logicalNotResult = (ILogicalNot)largerExpression.DoTypedEvaluation();                
                return (ScriptDataType)logicalNotResult.Not();
            }
            catch (OperandTypeMismatchException)
            {
                throw new OperandTypeMismatchException(ParserSemantics.SmallerEqualOperator);
            }
        }
        public override System.Type GetTypedEvaluationType()
        {
            try
            {
                // Only the mismatch exception is translated; others, such as
                // InvalidOperationException, pass through unchanged.
                LargerExpression largerExpression = new LargerExpression(this.Children);
                return largerExpression.GetTypedEvaluationType();
            }
            catch (OperandTypeMismatchException)
            {
                throw new OperandTypeMismatchException(ParserSemantics.SmallerEqualOperator);
            }
        }
        public override object DoEvaluation()
        {
            ScriptDataType result = this.DoTypedEvaluation();
            return result.Obj;
        }
        public override void CheckEvaluationValidity()
        {
            try
            {
                LargerExpression largerExpression = new LargerExpression(this.Children);
                largerExpression.CheckEvaluationValidity();
            }
            catch (OperandTypeMismatchException)
            {
                throw new OperandTypeMismatchException(ParserSemantics.SmallerEqualOperator);
            }
        }
        /// <summary>
        /// The printed form joins the operands with the &lt;= symbol; the inner LargerExpression
        /// never appears in the text.
        /// </summary>
        public override string ToString()
        {
            if (children == null)
            {
                throw new InvalidOperationException("unable to access under current object condition");
            }
            else if (children.Length == 2)
            {
                return children[0].ToString() + ParserSemantics.SmallerEqualOperator + children[1].ToString();
            }

            throw new InvalidOperationException("unable to access under current object condition");
        }
    }
}
