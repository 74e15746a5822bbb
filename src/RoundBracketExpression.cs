/*
 * Represents a parenthesised sub-expression that holds exactly one child. Evaluation, type queries
 * and validity checks all pass to that child unchanged. Its only behaviour of its own is in
 * ToString, which wraps the child's text in parentheses, so printing a tree keeps the grouping.
 */
using System;

using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    class RoundBracketExpression : OperatorExpression
    {
        public RoundBracketExpression()
            : base()
        {
        }
        /// <summary>
        /// The constructor and setter check only the operand count; any count other than one is
        /// rejected.
        /// </summary>
        public RoundBracketExpression(Expression[] initChildren)
            : base(initChildren)
        {
            // for operand check

            if (children.Length != 1)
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
                if (value.Length != 1)
                {
                    throw new ArgumentException("The number of operand is not matched for this operator");
                }
                children = value;
            }
        }
        /// <summary>
        /// Evaluation and type queries pass straight through, so (x) has exactly the value and type
        /// of x.
        /// </summary>
        public override ScriptDataType DoTypedEvaluation()
        {
            if (children != null && children.Length == 1)
            {
                return children[0].DoTypedEvaluation();
            }

            throw new InvalidOperationException("unable to use under current object condition");
        }
        public override System.Type GetTypedEvaluationType()
        {
            if (children != null && children.Length == 1)
            {
                return children[0].GetTypedEvaluationType();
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
            if (children != null && children.Length == 1)
            {
                children[0].CheckEvaluationValidity();
                return;
            }

            throw new InvalidOperationException("unable to use under current object condition");
        }
        /// <summary>
        /// An empty array is rejected here along with null. A single child prints as "(" + child +
        /// ")", for example (a+b).
        /// </summary>
        public override string ToString()
        {
            if (children == null || children.Length == 0)
            {
                throw new InvalidOperationException("unable to access under current object condition");
            }
            else if (children.Length == 1)
            {
                return "(" + children[0].ToString() + ")";
            }

            throw new InvalidOperationException("unable to access under current object condition");
        }
    }
}
